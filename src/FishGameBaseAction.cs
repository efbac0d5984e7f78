/*
 * Acts as the fan-out point between decoded server messages and game logic: FishGameBaseHandler
 * unpacks each packet and calls one of the methods here, and each method passes the message on to
 * the delegates attached to the matching public field. Subscribers attach with +=, which
 * FishGameController does for most fields once login succeeds. A method called while its field is
 * null does nothing, so messages that arrive before anything subscribes are dropped. The instance
 * is created on first access as a new GameObject, so the handler and the controller reach the same
 * delegates through Instance. OnPauseEnd is the exception: it calls the controller's
 * FishController directly rather than going through a delegate.
 */
using UnityEngine;
using System;
using cyteLix.Net.protcol;

public class FishGameBaseAction : MonoBehaviour
{
    /// <summary>
    /// Each field is a multicast delegate: every handler added with += runs, in subscription order,
    /// when the matching method below fires, and a handler added twice runs twice.
    /// </summary>
    public Action<MSG_GR_R_FishGameConfig> GameStatusAction;                    //游戏状态回调
    public Action<MSG_GR_R_FishTrace> FishTraceAction;                          //鱼的方位回调
    public Action<MSG_GR_R_ExchangeFishScore> ExFishScoreAction;                //换取鱼币回调
    public Action<MSG_GR_R_UserFire> UserFireAction;                            //用户射击回调
    public Action<MSG_GR_R_CatchFish> CatchFishAction;                          //捕获鱼回调
    public Action<MSG_GR_R_PowerStateOut> ExitPowerAction;                      //退出火焰炮弹回调
    public Action<MSG_GR_R_CatchRangeFish> CatchRangeFishAction;                //捕获某一类鱼
    public Action<MSG_GR_R_CatchRangeFishResult> CatchRangeResultAction;        //捕获某一类鱼结果
    public Action<MSG_GR_R_DisPlayLK> DisPlayLKAction;                          //显示最后一次射击
    public Action<MSG_GR_R_SwitchScene> SwitchScneneAction;                     //场景切换
    public Action<MSG_GR_R_FishScoreAccount> AccountResultAction;               //账户结算
    public Action<MSG_GR_R_MaintainReady> MaintainAction;
    public Action<MSG_GR_R_RobotExit> RobotAction;
    public Action<MSG_GR_R_TaskFishProgress> TaskProAction;                     //任务进度
    public Action<MSG_GR_R_TaskFishPrize> TaskPriAction;                        //任务奖励
    public Action<MSG_GR_R_SingleTaskPrize> SingleTaskPriAction;                //单条任务奖励
    public Action<MSG_GR_R_FangFen> PutScoreAction;                             //屌丝双倍奖励的鱼死亡时存入的分数
    /// <summary>
    /// Unlike the other fields, this one takes the user ID and money as separate arguments;
    /// OnRefreshUserInfo pulls them out of the message.
    /// </summary>
    public Action<int,long> refreshUserInfo;                                        //刷新用户信息

    private static FishGameBaseAction _instance;
    /// <summary>
    /// Builds the host GameObject on first access. Unity's overloaded null check treats a destroyed
    /// instance as null, so a fresh one is built after destruction.
    /// </summary>
    public static FishGameBaseAction Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("FishGameInteractionAction").AddComponent<FishGameBaseAction>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Every dispatch method follows the same pattern: the null check skips the call when nothing
    /// is subscribed, so a message with no handler is discarded with no error.
    /// </summary>
    public void GameConfig(MSG_GR_R_FishGameConfig config)
    {
        if (GameStatusAction != null)
        {
            GameStatusAction(config);
        }
    }
    public void FishTrace(MSG_GR_R_FishTrace trace)
    {
        if (FishTraceAction != null)
        {
            FishTraceAction(trace);
        }
    }
    public void EXCFishScore(MSG_GR_R_ExchangeFishScore exScore)
    {
        if (ExFishScoreAction != null)
        {
            ExFishScoreAction(exScore);
        }
    }
    public void UserFire(MSG_GR_R_UserFire fire)
    {
        if (UserFireAction != null)
        {
            UserFireAction(fire);
        }
    }
    public void CatchFish(MSG_GR_R_CatchFish cfish)
    {
        if (CatchFishAction != null)
        {
            CatchFishAction(cfish);
        }
    }
    public void ExitPower(MSG_GR_R_PowerStateOut timeOut)
    {
        if (ExitPowerAction != null)
        {
            ExitPowerAction(timeOut);
        }
    }
    public void CatchRangeFish(MSG_GR_R_CatchRangeFish fish)
    {
        if (CatchRangeFishAction != null)
        {
            CatchRangeFishAction(fish);
        }
    }
    public void CatchRangeFishResult(MSG_GR_R_CatchRangeFishResult result)
    {
        if (CatchRangeResultAction != null)
        {
            CatchRangeResultAction(result);
        }
    }
    public void DisPlayLK(MSG_GR_R_DisPlayLK hit)
    {
        if (DisPlayLKAction != null)
        {
            DisPlayLKAction(hit);
        }
    }
    public void SwitchScene(MSG_GR_R_SwitchScene scene)
    {
        if (SwitchScneneAction != null)
        {
            SwitchScneneAction(scene);
        }
    }
    public void AccountResult(MSG_GR_R_FishScoreAccount account)
    {
        if (AccountResultAction != null)
        {
            AccountResultAction(account);
        }
    }
    public void MaintainReady(MSG_GR_R_MaintainReady maintain)
    {
        if (MaintainAction != null)
        {
            MaintainAction(maintain);
        }
    }
    public void RobotExit(MSG_GR_R_RobotExit robot)
    {
        if (RobotAction != null)
        {
            RobotAction(robot);
        }
    }
    public void TaskProgress(MSG_GR_R_TaskFishProgress pro)
    {
        if (TaskProAction != null)
        {
            TaskProAction(pro);
        }
    }
    public void TaskPrize(MSG_GR_R_TaskFishPrize prize)
    {
        if (TaskPriAction != null)
        {
            TaskPriAction(prize);
        }
    }
    public void SingleTaskPrize(MSG_GR_R_SingleTaskPrize prize)
    {
        if (SingleTaskPriAction != null)
        {
            SingleTaskPriAction(prize);
        }
    }
    public void UserPutScore(MSG_GR_R_FangFen score)
    {
        if (PutScoreAction != null)
        {
            PutScoreAction(score);
        }
    }
    /// <summary>
    /// Passes only dwUserID and dwMoney from the message, in that order, to the (int, long)
    /// subscribers.
    /// </summary>
    public void OnRefreshUserInfo(MSG_GR_R_2_RefreshUserInfo pro)
    {
        if(refreshUserInfo!=null)
        {
            refreshUserInfo(pro.dwUserID, pro.dwMoney);
        }
    }
    /// <summary>
    /// Resumes fish movement after the pause started by FishController.PauseMove in CatchRangeFish.
    /// It goes through the static FishGameController.fishController, which is assigned only in
    /// FishGameController.Awake, so that component must have awoken first.
    /// </summary>
    public void OnPauseEnd()
    {
        FishGameController.fishController.MoveAgain();
    }
}
