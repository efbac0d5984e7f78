/*
 * Runs the fishing game on the client: it subscribes to login, seat and FishGameBaseAction events,
 * applies incoming server results to Player and Fish objects and to the UI, and builds and sends
 * the outgoing request packets. Startup runs in a fixed order: Awake caches the sibling
 * PlayerController and FishController, Start waits for login success, Init attaches all message
 * handlers, and the game configuration message then sets isInit and enables the player controller.
 * Until isInit is set, the fire, power, exchange and catch handlers return early. Per-seat scores
 * live in Player.fishScore and are adjusted by fire, exchange, catch and prize messages, while
 * settlement overwrites them rather than adding.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using cyteLix.Net;
using cyteLix.Net.protcol;



public class FishGameController : MonoBehaviour
{

    public const float RESOLUTIONWIDTH = 1366f;
    public const float RESOLUTIONHEIGHT = 768f;

    public static MSG_GR_R_FishGameConfig gameConfig;
    public static PlayerController playerController;
    public static FishController fishController;

    private static FishGameController _instance = null;
    public static FishGameController Instance { get { return _instance; } }

    /// <summary>
    /// Gives the current screen's scale against the 1366x768 reference. Screen.height is an int,
    /// but dividing by a float constant gives a float; for example, a 1080-pixel-high screen yields
    /// 1080 / 768 = 1.40625.
    /// </summary>
    public static float ScreenHRatio { get { return Screen.height / RESOLUTIONHEIGHT; } }

    public static float ScreenWRatio { get { return Screen.width / RESOLUTIONWIDTH; } }

    /// <summary>
    /// isInit becomes true only in InitGameConfig. switchScene stays true from the start of a scene
    /// switch until its transition finishes.
    /// </summary>
    public bool isInit;
    public bool switchScene;

    private void Awake()
    {
        _instance = this;
        playerController = transform.GetComponent<PlayerController>();
        fishController = transform.GetComponent<FishController>();
        // Player input stays off until InitGameConfig enables it again, so nothing can fire before
        // seat scores and bullets are set up.
        playerController.enabled = false;
    }
    private void Start()
    {
        GameBase.Instance.loginGameSuccessEvent += Init;
        GameBase.Instance.loginGameFailEvent += Loginfail;
    }
    /// <summary>
    /// tasteRoom skips the minimum-coin check in Init. normalPlay is cleared when that check fails;
    /// it then blocks UserFire handling and keeps the loading panel open in InitGameConfig.
    /// </summary>
    public static bool tasteRoom = false;
    public bool normalPlay = true;
    private void Update()
    {
        // Polled every frame; the dialog's action leads to gamePanel.Quit.
        if (GameBase.Instance.isConnectError && !UserInfo.isForceQuit)
        {
            UIManager.messageBox.Messages("网络连接异常，请重新登录...", UIManager.gamePanel.Quit);
        }
    }

    /// <summary>
	/// 楼上已经完成登录，正式进入游戏倒计时
	/// </summary>
	private void Init() 
	{
		// Handlers are attached only after login succeeds, so fish, fire and catch messages
		// delivered earlier find no subscriber in FishGameBaseAction and are dropped.
		playerController.Init ();
        InitAction();
        UIManager.gamePanel.Init();

        // For example, with 80 coins against a limit of 100 outside a taste room, normalPlay
        // becomes false and the lack-of-coin box is shown. Messages are still received, but fire
        // events are ignored.
        if (UserInfo.userCoinFishGame<UserInfo.roomCoinLimit && !tasteRoom)
        {
            normalPlay = false;
            UIManager.messageBox.LackCoin();
        }
    }

    /// <summary>
    /// 请求房间失败
    /// </summary>
    public void SeatFail()
    {
        UIManager.messageBox.Messages("房间请求错误，请重新进入...", UIManager.gamePanel.Quit);
    }

    private void InitAction()
    {
        // Fish traces go straight to FishController.AddFish; every other message is routed through
        // a method of this class.
        GameBase.Instance.mUserSitEvent += UserSeat;
        GameBase.Instance.mUserStandEvent += QuitRoom;

        FishGameBaseAction.Instance.GameStatusAction += InitGameConfig;
        FishGameBaseAction.Instance.FishTraceAction += fishController.AddFish;
        FishGameBaseAction.Instance.UserFireAction += UserFire;
        FishGameBaseAction.Instance.ExFishScoreAction += SwapPlayerSocre;
        FishGameBaseAction.Instance.CatchFishAction += CatchFish;
        FishGameBaseAction.Instance.ExitPowerAction += ExitPowerState;
        FishGameBaseAction.Instance.AccountResultAction += FishScoreAccountResult;
        FishGameBaseAction.Instance.CatchRangeFishAction += CatchRangeFish;
        FishGameBaseAction.Instance.CatchRangeResultAction += CatchRangeResult;
        FishGameBaseAction.Instance.SwitchScneneAction += SwitchScene;
        FishGameBaseAction.Instance.TaskProAction += InitTask;
        FishGameBaseAction.Instance.TaskPriAction += ReceivePrize;
        FishGameBaseAction.Instance.SingleTaskPriAction += ReceiveSingle;
        FishGameBaseAction.Instance.PutScoreAction += PutScore;
        FishGameBaseAction.Instance.refreshUserInfo += RefreshUserInfo;
    }

    private void InitGameConfig(MSG_GR_R_FishGameConfig config)
    {
        isInit = true;
        gameConfig = config;
        playerController.enabled = true;
        if (normalPlay)
        {
            UIManager.gamePanel.CloseLoad();
        }
        UIManager.gamePanel.InitUserInfo(PlayerController.currentPlayer);
        // Seat i's score is replaced by the server's bulletCount[i], so PlayerController.list must
        // hold at least as many players as this array has entries.
        for (int i = 0; i < config.gameStatus.bulletCount.Length; i++)
        {
            PlayerController.list[i].InitBullet(config.minBullet);
            PlayerController.list[i].fishScore = config.gameStatus.bulletCount[i];
        }
        AudioManager.Instance.PlayBGM();
        // Marks robot seats for users at this desk only, indexing the player list by desk station.
        // SendHitFish relies on isRobot to send hits on those seats' behalf.
        foreach (UserInfoStruct userInfo in GameBase.Instance.userlist.Values)
        {
            if (userInfo.bDeskNO == UserInfo.deskID)
            {
                PlayerController.list[userInfo.bDeskStation].isRobot = userInfo.isVirtual == 1;
            }
        }
    }
    /// <summary>
    /// 登录失败
    /// </summary>
    /// <param name="str"></param>
    private void Loginfail(string str)
    {
        UIManager.messageBox.Messages(str, UIManager.gamePanel.SimplyQiut);
    }
    /// <summary>
	/// 用户坐下
	/// </summary>
	/// <param name="ip"></param>
	public void UserSeat(int ip)
    {
            
       // currentPlayer is assigned before RequestTask because the task request reads its chairID.
       if(UserInfo.gameSelected == Game.FishGame)
        {
            GameBase.Instance.GetGameStatus();
            PlayerController.currentPlayer = PlayerController.GetPlayerByID((int)UserInfo.chairID);
            playerController.ReSetGameView((int)UserInfo.chairID);
            RequestTask();
        }
    }
    /// <summary>
    /// 退出房间
    /// </summary>
    /// <param name="seat"></param>
    public void QuitRoom(int seat)
    {
        // The seat argument is not checked, so any stand event closes the connection.
        GameBase.Instance.BreakConnect();
    }

    public void InitTask(MSG_GR_R_TaskFishProgress task)
    {
        UIManager.taskPanel.Init(task);
    }

    #region << 发包func >>

    /// <summary>
	/// 用户发射子弹
	/// </summary>
	/// <param name="fire">Fire.</param>
	public void UserFire(MSG_GR_R_UserFire fire)
    {
        // Fire events are dropped before the config arrives and while normalPlay is false.
        if (!isInit || !normalPlay)
        {
            return;
        }

        Player player = PlayerController.GetPlayerByID(fire.chairID);
        // The message is stored on the player before Attack, so Attack runs with this fire event
        // in place. The score change then comes from the server's fire.fishScore.
        player.userFire = fire;
        player.Attack();
        player.fishScore += fire.fishScore;


        UIManager.gamePanel.UpdateExpend(fire.chairID, fire.bullet_mul);
    }
    /// <summary>
    /// 退出火炮弹模式
    /// </summary>
    /// <param name="power"></param>
    private void ExitPowerState(MSG_GR_R_PowerStateOut power)
    {
        if (!isInit)
        {
            return;
        }
        Player p = PlayerController.GetPlayerByID(power.chairID);
        // Returning to Default makes SendUsreFire send the plain bullet kind again instead of the
        // kind shifted by 4.
        p.mState = PlayerState.Default;
    }

    /// <summary>
	/// 兑换玩家金币
	/// </summary>
	/// <param name="score">Score.</param>
	public void SwapPlayerSocre(MSG_GR_R_ExchangeFishScore score)
    {
        if (!isInit)
        {
            return;
        }
        PlayerController.GetPlayerByID(score.chairID).fishScore += score.swapFishScore;
        // The score of whichever seat exchanged changes, but only the local player's coin display
        // is updated.
        if (score.chairID == PlayerController.currentPlayer.chairID)
        {
            UIManager.gamePanel.UpdateCoin(score.swapFishScore);
        }
    }
    /// <summary>
	/// 捕获鱼消息处理
	/// </summary>
	/// <param name="msg">Message.</param>
	public void CatchFish(MSG_GR_R_CatchFish msg)
    {
        if (!isInit)
        {
            return;
        }
        Player player = PlayerController.GetPlayerByID(msg.chairID);
        Fish fish = fishController.GetFish(msg.fishID);
        // The fish may already be gone locally; the catch score is still credited below even when
        // it is not found.
        if (fish)
        {
            fish.Die(msg.chairID, msg.fishScore);
            UIManager.gamePanel.DisplayCoin((int)msg.fishScore, fish.transform.position, player.transform.position);
            if (player == PlayerController.currentPlayer)
            {
                UIManager.taskPanel.UpdateTask((int)fish.kind);
            }
        }
        player.fishScore += msg.fishScore;
        // isIon puts the shooter into PowerPlay, which lasts until a power-state-out message
        // resets it through ExitPowerState.
        if (msg.isIon)
        {
            player.mState = PlayerState.PowerPlay;
            AudioManager.Instance.IonGet();
        }

    }
    /// <summary>
    /// 账户结算消息处理
    /// </summary>
    /// <param name="account"></param>
    public void FishScoreAccountResult(MSG_GR_R_FishScoreAccount account)
    {
        Player player = PlayerController.GetPlayerByID(account.chairID);
        // The coin display is moved by the old score before that score is overwritten. For
        // example, an old fishScore of 500 and a bulletCount of 0 pass -500 to UpdateCoin and then
        // set fishScore to 0. Unlike the other catch and score handlers, this one also runs before
        // isInit.
        if (player == PlayerController.currentPlayer)
        {
            UIManager.gamePanel.UpdateCoin(-player.fishScore);
        }
        UIManager.gamePanel.UpdateScore(player.chairID, account.bulletCount);
        player.fishScore = account.bulletCount;
    }
    /// <summary>
	/// 发送某种鱼消息封包
	/// </summary>
	/// <param name="msg">Message.</param>
	public void CatchRangeFish(MSG_GR_R_CatchRangeFish msg)
    {
        // Only the local player's range catches are acted on, since the range is computed from
        // this client's fish and sent with the local chair ID.
        if (msg.chairID != PlayerController.currentPlayer.chairID)
        {
            return;
        }

        Fish fish = fishController.GetFish(msg.fishID);
        if (fish == null)
        {
            return;
        }


        // Kind 22 kills the fish locally and freezes all fish until MSG_GR_R_MOVE_AGAIN reaches
        // OnPauseEnd. Kinds 21 and 23 send the fish in a rectangle or on screen, kinds numbered 30
        // and above send those of the same kind, and any other kind sends nothing.
        if (fish.kind == FishKind.FISHKIND_22)
        {
            fish.Die();
            fishController.PauseMove();
        }
        else if (fish.kind == FishKind.FISHKIND_21)
        {
            SendRangeFish(fish.ID, fishController.GetRectFish(fish));
        }
        else if (fish.kind == FishKind.FISHKIND_23)
        {
            SendRangeFish(fish.ID, fishController.GetScreenFish(fish));
        }
        else if ((int)fish.kind >= 30)
        {
            SendRangeFish(fish.ID, fishController.GetSameKindFish(fish));
        }

    }
    /// <summary>
    /// 某种鱼的处理结果
    /// </summary>
    /// <param name="result"></param>
    public void CatchRangeResult(MSG_GR_R_CatchRangeFishResult result)
    {
        Player player = PlayerController.GetPlayerByID(result.chairID);
        // The score is credited before the fish lookup, so it counts even when the centre fish no
        // longer exists.
        player.fishScore += result.fishScore;
        Fish fish = fishController.GetFish(result.fishID);
        if (!fish)
        {
            return;
        }
        fish.Die(result.chairID,result.fishScore);
        UIManager.gamePanel.DisplayCoin((int)result.fishScore, fish.transform.position,player.transform.position);
        // catchFishCount bounds the loop over catchFishIDAry, so it must not exceed that array's
        // length. Caught fish that are already gone are skipped, and the rest die without a score
        // display.
        for (int i = 0; i < result.catchFishCount; i++)
        {
            Fish wait = fishController.GetFish(result.catchFishIDAry[i]);
            if (wait)
            {
                wait.Die();
            }
        }
    }
    /// <summary>
	/// 场景切换
	/// </summary>
	/// <param name="scene">Scene.</param>
	public void SwitchScene(MSG_GR_R_SwitchScene scene)
    {
        // Locks are cleared before the transition so no seat keeps aiming at fish that are about
        // to be destroyed.
        switchScene = true;
        UIManager.gamePanel.CancelAllLock();
        
        PlayerController.ReSetRobotLocked();
        FishSceneHandler.Instance.Switch((int)scene.sceneKind);

        // Subscribing after Switch works because the tween needs six seconds to finish, and
        // SwitchFinished clears the event after invoking it, so this handler runs once. The
        // closure captures scene so that the matching trace builder runs after the old fish are
        // destroyed. A sceneKind outside Scene_1 to Scene_5 builds nothing.
        FishSceneHandler.Instance.OnFinishedEvent+=delegate() {
            fishController.DestroyAllFish();
            switch (scene.sceneKind)
            {
                case SceneKind.Scene_1:
                    fishController.BulidSceneTrace_1(scene);
                    break;
                case SceneKind.Scene_2:
                    fishController.BulidSceneTrace_2(scene);
                    break;
                case SceneKind.Scene_3:
                    fishController.BulidSceneTrace_3(scene);
                    break;
                case SceneKind.Scene_4:
                    fishController.BulidSceneTrace_4(scene);
                    break;
                case SceneKind.Scene_5:
                    fishController.BulidSceneTrace_5(scene);
                    break;
            }
            switchScene = false;
            AudioManager.Instance.PlayBGM();
        };
        AudioManager.Instance.PlayWave();
    }

    /// <summary>
    /// 对奖励领取进行服务器验证
    /// </summary>
    /// <param name="prize"></param>
    public void ReceivePrize(MSG_GR_R_TaskFishPrize prize)
    {
        // A non-zero ret means the server refused the prize, so neither the score nor the reward
        // box changes.
        if (prize.ret != 0)
        {
            return;
        }
        PlayerController.GetPlayerByID(prize.chairID).fishScore += prize.taskPrize;

        UIManager.messageBox.CoinReward(prize.taskPrize);
    }

    public void ReceiveSingle(MSG_GR_R_SingleTaskPrize single)
    {
        if (single.ret != 0)
        {
            return;
        }
        PlayerController.GetPlayerByID(single.chairID).fishScore += single.taskPrize;
        UIManager.taskPanel.Receive(single.taskID);
        UIManager.messageBox.CoinReward(single.taskPrize);
    }

    public void PutScore(MSG_GR_R_FangFen score)
    {
        if (score.chairID == PlayerController.currentPlayer.chairID)
        {
            // Fish types 17 to 20 map to a display name. Any other type leaves the name empty, but
            // the message is still sent.
            var strFish = string.Empty;
            switch (score.fishType)
            {
                case 17:
                    strFish = "大鲸鱼";
                    break;
                case 18:
                    strFish = "金龙";
                    break;
                case 19:
                    strFish = "企鹅";
                    break;
                case 20:
                    strFish = "李逵";
                    break;
            }
            // The text shows score.fishScore / 2; for example, 1000 appears as 500.
            var strMsg = "恭喜【" + UserInfo.userName + "】捕获【双倍奖励】的【" + strFish + "】,获得【" + score.fishScore / 2 + "】金币";

            MSG_GR_S_ServerMsg msg = new MSG_GR_S_ServerMsg();
            // msgLen is the byte length in GB2312, not the character count, since each Chinese
            // character takes two bytes in that encoding. The result is cast to short.
            msg.msgLen = (short)(System.Text.Encoding.GetEncoding("GB2312").GetBytes(strMsg)).Length;
            msg.userID = UserInfo.userID;
            msg.msg = strMsg;
            msg.Pack();
            GameBase.Instance.client.SendPro(msg);

        }
        // The double-reward mark is shown for any seat, while only the local player's client sends
        // the broadcast message.
        UIManager.gamePanel.ShowDoubleSign(score.chairID);
    }

    public void RefreshUserInfo(int id, long coin)
    {
    }
    //--------------------------------------------------------------------------------------------------------------------------
    //以下为发送函数
    //--------------------------------------------------------------------------------------------------------------------------

    /// <summary>
    /// 发送换取鱼币消息
    /// </summary>
    public void SendExChangeFishScore(BuyBulletKind buyKind)
    {
        MSG_GR_S_ExchangeFishScore msg = new MSG_GR_S_ExchangeFishScore();
        msg.buyKind = buyKind;
        // UnityEngine.Random.Range with int arguments excludes the upper bound, so time falls
        // between 100000 and 99999998.
        msg.time = UnityEngine.Random.Range(100000, 99999999);
        // checkTime adds a chair-dependent offset to time. For example, chair 1 gives (1 + 2015) *
        // 37 = 74592, plus 20150827, so checkTime = time + 20225419.
        msg.checkTime = msg.time + (UserInfo.chairID + 2015) * 37 + 20150827;
        msg.Pack();
        GameBase.Instance.client.SendPro(msg);
    }
    /// <summary>
    /// 发射子弹
    /// </summary>
    public void SendUsreFire()
    {
        MSG_GR_S_UserFire msg = new MSG_GR_S_UserFire();
        // In any state other than Default, the bullet kind is shifted by 4; for example, kind 1 is
        // sent as 5 during PowerPlay.
        msg.bulletKind = PlayerController.currentPlayer.mState == PlayerState.Default ? PlayerController.currentPlayer.bulletKind : (BulletKind)((int)PlayerController.currentPlayer.bulletKind + 4);
        msg.radian = PlayerController.currentPlayer.radian;
        msg.bulletMul = PlayerController.currentPlayer.bulletMul;
        // 0 is sent when no fish is locked.
        msg.lockFishID = PlayerController.currentPlayer.lockFish_c == null ? 0 : PlayerController.currentPlayer.lockFish_c.ID;
        msg.Pack();
        GameBase.Instance.client.SendPro(msg);
        UIManager.gamePanel.HidelPlayerFlag();
    }
    /// <summary>
    /// 发送捕获鱼消息
    /// </summary>
    /// <param name="id"></param>
    public void SendHitFish(Player player, int id, BulletKind bkind, int bid, int mul)
    {
        //拥有权决定发包
        if (player == PlayerController.currentPlayer
            || player.isRobot)
        {
            // A hit by any other human seat sends nothing from this client.
            MSG_GR_S_CatchFish msg = new MSG_GR_S_CatchFish();
            msg.chairID = (short)player.chairID;
            msg.fishID = id;
            msg.bulletKind = bkind;
            msg.bulletID = bid;
            msg.bulletMul = mul;
            msg.Pack();
            GameBase.Instance.client.SendPro(msg);
        }
    }
    /// <summary>
    /// 请求账户结算
    /// </summary>
    public void SendFishScoreAccount(bool isAccount)
    {
        MSG_GR_S_FishScoreAccount msg = new MSG_GR_S_FishScoreAccount();
        msg.isAccount = isAccount;
        msg.Pack();
        GameBase.Instance.client.SendPro(msg);
    }
    /// <summary>
    /// 发射连乱炮
    /// </summary>
    /// <param name="rangeFish"></param> 
    public void SendRangeFish(int fishID,int[] rangeFish)
    {
        // Lists longer than MAXCATCHFISHCOUNT (300) are dropped without sending. An empty list is
        // still sent, with fish_count 0 and no copy.
        if (rangeFish.Length > FishGameBaseHandler.MAXCATCHFISHCOUNT)
        {
            return;
        }

        MSG_GR_S_CatchRangeFish msg = new MSG_GR_S_CatchRangeFish();
        msg.chairID = (short)PlayerController.currentPlayer.chairID;
        msg.bullet_mul = PlayerController.currentPlayer.bulletMul;
        msg.fishID = fishID;
        msg.fish_count = rangeFish.Length;
        if (rangeFish.Length != 0)
        {
            // CopyTo requires msg.range_id to be at least rangeFish.Length long.
            rangeFish.CopyTo(msg.range_id, 0);
        }
        msg.Pack();
        GameBase.Instance.client.SendPro(msg);

    }


    #region << 任务 >>
    /// <summary>
    /// 请求任务进度
    /// </summary>
    public void RequestTask()
    {
        MSG_GR_S_TaskFishProgress msg = new MSG_GR_S_TaskFishProgress();
        // The task requests read currentPlayer, so they must run after UserSeat has set it.
        msg.chairID = (short)PlayerController.currentPlayer.chairID;
        msg.Pack();
        GameBase.Instance.client.SendPro(msg);
    }

    /// <summary>
    /// 获取任务奖励
    /// </summary>
    public void GetTaskPrize()
    {

        MSG_GR_S_TaskFishPrize msg = new MSG_GR_S_TaskFishPrize();
        msg.chairID = (short)PlayerController.currentPlayer.chairID;
        msg.Pack();
        GameBase.Instance.client.SendPro(msg);
    }

    /// <summary>
    /// 获取单条任务奖励
    /// </summary>
    /// <param name="id"></param>
    public void GetSingleTask(int id)
    {
        MSG_GR_S_SingleTaskPrize msg = new MSG_GR_S_SingleTaskPrize();
        msg.chairID = (short)PlayerController.currentPlayer.chairID;
        // The task ID is narrowed to short.
        msg.taskID = (short)id;
        msg.Pack();
        GameBase.Instance.client.SendPro(msg);
    }

    #endregion << 任务 >>
    #endregion << 发包func >>
}
