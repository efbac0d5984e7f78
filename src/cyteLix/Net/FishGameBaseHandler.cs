/*
 * Routes decoded server packets for the fishing game. Handler selects by main and assistant IDs,
 * unpacks the payload bytes into the matching protocol message and hands it to the
 * FishGameBaseAction singleton, which passes it on to subscribers. The behaviour and user branches
 * exclude each other, and the game configuration check runs after either one. Every path returns
 * false. The constants give capacity limits used by packets, such as the range-catch cap checked
 * in FishGameController.SendRangeFish.
 */
using System;


namespace cyteLix.Net
{
    public class FishGameBaseHandler : IHandler
    {
        #region <<属性和字段>>


        #region << 常用常量 >>
        /// <summary>
        /// MAXCATCHFISHCOUNT is the largest fish list SendRangeFish will send; longer lists are
        /// dropped.
        /// </summary>
        public const Int32 MAXCATCHFISHCOUNT = 300;
        public const Int32 MAXFISHCOUNT = 40;
        public const Int32 PLAYERCOUNT = 8;
        public const Int32 MAXMESSAGELEN = 260;
        public const Int32 BULLETCOUNT = 8;
        public const Int32 MAXBUYBULLETTYPE = 3;

        #endregion << 常用常量 >>
        public ClientSocket cs;
        #endregion << 属性和字段 >>
        #region << 构造方法 >>
        public FishGameBaseHandler(ClientSocket cs)
        {
            this.cs = cs;
        }
        #endregion << 构造方法 >>


        #region << IHandler >>
        /// <summary>
        /// Each case creates a fresh message object, unpacks packet.bytes into it and calls one
        /// FishGameBaseAction method. An assistant ID with no case passes through the switch with
        /// no effect.
        /// </summary>
        public bool Handler(NetPacket packet)
        {
            if (packet.header.bMainID == PMessageID.C_BEHAVIOR_ID)
            {
                switch (packet.header.bAssistantID)
                {
                    // Fish traces are the one message the controller's subscription forwards
                    // straight to FishController.AddFish.
                    case PMessageID.MSG_GR_R_FISH_TRACE:            //鱼的移动方位
                        cyteLix.Net.protcol.MSG_GR_R_FishTrace trace = new cyteLix.Net.protcol.MSG_GR_R_FishTrace();
                        trace.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.FishTrace(trace);
						break;
					case PMessageID.MSG_GR_R_EXCHANGE_FISHSCORE:    //兑换金币
                        cyteLix.Net.protcol.MSG_GR_R_ExchangeFishScore exScore = new cyteLix.Net.protcol.MSG_GR_R_ExchangeFishScore();
                        exScore.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.EXCFishScore(exScore);
						break;
					case PMessageID.MSG_GR_R_USER_FIRE:             //开火
                        cyteLix.Net.protcol.MSG_GR_R_UserFire fire = new cyteLix.Net.protcol.MSG_GR_R_UserFire();
                        fire.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.UserFire(fire);
						break;
					case PMessageID.MSG_GR_R_CATCH_FISH:            //打死鱼
                        cyteLix.Net.protcol.MSG_GR_R_CatchFish cfish = new cyteLix.Net.protcol.MSG_GR_R_CatchFish();
                        cfish.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.CatchFish(cfish);
						break;
					case PMessageID.MSG_GR_R_POWER_STATE_OUT:       //时间到退出火炮弹模式
                        cyteLix.Net.protcol.MSG_GR_R_PowerStateOut timeOut = new cyteLix.Net.protcol.MSG_GR_R_PowerStateOut();
                        timeOut.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.ExitPower(timeOut);
						break;
					// Move-again carries no payload to unpack; it only resumes fish movement
					// paused by a kind-22 catch.
					case PMessageID.MSG_GR_R_MOVE_AGAIN:            //暂停时间到
                        FishGameBaseAction.Instance.OnPauseEnd();
						break;
					case PMessageID.MSG_GR_R_CATCH_RANGE_FISH:      //捕获某一类鱼
                        cyteLix.Net.protcol.MSG_GR_R_CatchRangeFish range = new cyteLix.Net.protcol.MSG_GR_R_CatchRangeFish();
                        range.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.CatchRangeFish(range);
						break;
					case PMessageID.MSG_GR_R_CATCH_RANGE_FISH_RESULT://捕获某一类鱼结果
                        cyteLix.Net.protcol.MSG_GR_R_CatchRangeFishResult rangeResult = new cyteLix.Net.protcol.MSG_GR_R_CatchRangeFishResult();
                        rangeResult.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.CatchRangeFishResult(rangeResult);
						break;
					case PMessageID.MSG_GR_R_DISPLAYLK:             //显示最后一击
                        cyteLix.Net.protcol.MSG_GR_R_DisPlayLK lk = new cyteLix.Net.protcol.MSG_GR_R_DisPlayLK();
                        lk.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.DisPlayLK(lk);
						break;
					case PMessageID.MSG_GR_R_SWITCH_SCENE:          //场景切换
                        cyteLix.Net.protcol.MSG_GR_R_SwitchScene scene = new cyteLix.Net.protcol.MSG_GR_R_SwitchScene();
                        scene.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.SwitchScene(scene);
						break;
					// Scene end, and server maintenance below, are matched but do nothing.
					case PMessageID.MSG_GR_R_SCENE_END:             //场景结束
						break;
					case PMessageID.MSG_GR_R_ACCOUNT:               //账户结算
                        cyteLix.Net.protcol.MSG_GR_R_FishScoreAccount account = new cyteLix.Net.protcol.MSG_GR_R_FishScoreAccount();
                        account.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.AccountResult(account);
						break;
					case PMessageID.MSG_GR_R_MAINTAIN_READY:        //准备更新
                        cyteLix.Net.protcol.MSG_GR_R_MaintainReady maintain = new cyteLix.Net.protcol.MSG_GR_R_MaintainReady();
                        maintain.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.MaintainReady(maintain);
						break;
					case PMessageID.MSG_GR_R_MAINTAIN:              //服务器维护
						break;
					case PMessageID.MSG_RET_R_MAINTAIN_ROBOT_EXIT://机器人退出
                        cyteLix.Net.protcol.MSG_GR_R_RobotExit robot = new cyteLix.Net.protcol.MSG_GR_R_RobotExit();
                        robot.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.RobotExit(robot);
						break;
					case PMessageID.MSG_GR_R_TASK_PROGRESS:         //任务进度
                        cyteLix.Net.protcol.MSG_GR_R_TaskFishProgress task = new cyteLix.Net.protcol.MSG_GR_R_TaskFishProgress();
                        task.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.TaskProgress(task);
						break;
					case PMessageID.MSG_GR_R_TASK_PRIZE:            //任务奖励
                        cyteLix.Net.protcol.MSG_GR_R_TaskFishPrize prize = new cyteLix.Net.protcol.MSG_GR_R_TaskFishPrize();
                        prize.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.TaskPrize(prize);
						break;
                    // Put-score messages reach FishGameController.PutScore, which for the local
                    // player sends a server message back.
                    case PMessageID.MSG_GR_R_PUTSCORE:              //存入分数
                        cyteLix.Net.protcol.MSG_GR_R_FangFen score = new cyteLix.Net.protcol.MSG_GR_R_FangFen();
                        score.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.UserPutScore(score);
                        break;
                    case PMessageID.MSG_GR_R_SINGLE_TASK_PRIZE:     //单条任务奖励
                        cyteLix.Net.protcol.MSG_GR_R_SingleTaskPrize singleprize = new cyteLix.Net.protcol.MSG_GR_R_SingleTaskPrize();
                        singleprize.UnPack(packet.bytes);
                        FishGameBaseAction.Instance.SingleTaskPrize(singleprize);
                        break;
				}
			}
			else  if(packet.header.bMainID == PMessageID.MDM_GR_USER){
				switch(packet.header.bAssistantID){
				// Only the refresh-user-info ID is handled under MDM_GR_USER. Its user ID and
				// money reach FishGameController.RefreshUserInfo through the (int, long) delegate.
				case PMessageID.MDM_GR_P_2_REFRESH_USER_INFO:
					cyteLix.Net.protcol.MSG_GR_R_2_RefreshUserInfo msg = new cyteLix.Net.protcol.MSG_GR_R_2_RefreshUserInfo();
					msg.UnPack(packet.bytes);
					FishGameBaseAction.Instance.OnRefreshUserInfo(msg);
					break;
				}
			}

			// Game config arrives under its own main id. InitGameConfig sets isInit from this,
			// which gates most catch and fire handling.
			if (packet.header.bMainID == PMessageID.MDM_GR_GAME_MESSAGE_1
                && packet.header.bAssistantID == PMessageID.MSG_GR_R_CALLBACK_STATION)
            {                       //游戏状态回调
                // This is an independent if rather than an else branch, so it runs after the
                // switches above. The config message's main ID differs from both branches, so it
                // is not dispatched twice.
                cyteLix.Net.protcol.MSG_GR_R_FishGameConfig config = new cyteLix.Net.protcol.MSG_GR_R_FishGameConfig();
                config.UnPack(packet.bytes);
                FishGameBaseAction.Instance.GameConfig(config);
            }
			
            // false is returned after every packet, whether or not this handler dispatched it.
            return false;
        }
        #endregion << IHandler >>


    }
}
