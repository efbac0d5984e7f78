/*
 * Dispatches packets for this NiuNiu table to the GameNiuNiu2 singleton. Main ID 180 carries round
 * events, 103 carries player leave and balance refresh, and 150 carries the frame messages. The
 * frame messages work as a pair: assistant 1 stores the reported station in gameStatus, and
 * assistant 2 is then decoded by that stored value. If assistant 2 arrives first, station 0 is
 * used. Handler returns true only for main ID 150; main IDs 180 and 103 are dispatched yet still
 * return false, as does any other main ID.
 */
using UnityEngine;
using cyteLix.Net.protcol;

namespace cyteLix.Net
{
    //牛牛2
    public class GameLogicNiuNiu2 : IHandler
    {
        /// <summary>
        /// Held for the handler's lifetime but not used by any code in this class.
        /// </summary>
        public ClientSocket cs;	//网络类
        /// <summary>
        /// Only stores the socket; gameStatus starts at its initialiser value of 0.
        /// </summary>
        public GameLogicNiuNiu2(ClientSocket cs)
        {
            this.cs = cs;
        }

        /// <summary>
        /// Station last reported by frame assistant 1. It is kept per instance and read only when
        /// frame assistant 2 arrives.
        /// </summary>
        int gameStatus = 0;
        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="packet">返回包</param>
        public bool Handler(NetPacket packet)
        {
            // Dispatch on main ID; unlisted main IDs reach the default case and return false.
            switch (packet.header.bMainID)
            {
                case 180:
                    {
                        #region 游戏服
                        // Assistants 55, 56 and 57 are separate if statements ahead of the chain
                        // that starts at 51. Because an ID has a single value, at most one branch
                        // runs per packet.
                        if (packet.header.bAssistantID == 55)
                        {
                            MSG_GR_RS_2_HogBegin msg = new MSG_GR_RS_2_HogBegin();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu2.Instance.OnHogBegin(msg);
                        }
                        if (packet.header.bAssistantID == 56)
                        {
                            // 抢庄结果
                            MSG_GR_R_2_HogResult msg = new MSG_GR_R_2_HogResult();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu2.Instance.OnHogResult(msg);
                        }
                        if (packet.header.bAssistantID == 57)
                        {
                            // 抢庄结束
                            MSG_GR_R_2_HogFinish msg = new MSG_GR_R_2_HogFinish();
                            msg.UnPack(packet.bytes);

                            GameNiuNiu2.Instance.OnHogFinish(msg);
                        }
                        if (packet.header.bAssistantID == 51)
                        {
                            // 开始下注
                            MSG_GR_R_2_BetBegin msg = new MSG_GR_R_2_BetBegin();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu2.Instance.OnBetBegin(msg);
                        }
                        else if (packet.header.bAssistantID == 92)
                        {
                            // 下注结果
                            MSG_GR_R_2_BetResult msg = new MSG_GR_R_2_BetResult();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu2.Instance.OnBetResult(msg);
                        }
                        else if (packet.header.bAssistantID == 52)
                        {
                            // 开始发牌               
                            MSG_GR_R_2_SendCardBegin msg = new MSG_GR_R_2_SendCardBegin();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu2.Instance.OnSendCardBegin(msg);
                        }
                        else if (packet.header.bAssistantID == 54)
                        {
                            // 发牌结果
                            MSG_GR_R_2_SendCardResult msg = new MSG_GR_R_2_SendCardResult();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu2.Instance.OnSendCardResult(msg);
                        }
                        else if (packet.header.bAssistantID == 59)
                        {
                            // 开始摊牌
                            MSG_GR_R_2_ShowBegin msg = new MSG_GR_R_2_ShowBegin();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu2.Instance.OnShowBegin(msg);
                        }
                        else if (packet.header.bAssistantID == 101)
                        {
                            // 开牌结果
                            MSG_GR_R_2_ShowCardResult msg = new MSG_GR_R_2_ShowCardResult();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu2.Instance.OnShowResult(msg);
                        }
                        else if (packet.header.bAssistantID == 65)
                        {
                            // 游戏结束
                            MSG_GR_R_2_GameEnd msg = new MSG_GR_R_2_GameEnd();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu2.Instance.OnGameEnd(msg);
                        }
                        #endregion
                        break;
                    }
                case 103:
                    {
                        #region 登录服
                        if (packet.header.bAssistantID == 5)	//用户离开
                        { 
                            // The leave notice has no body; only the handle code is passed on,
                            // widened to int.
                            GameNiuNiu2.Instance.OnGameOver((int)packet.header.bHandleCode);
                        }
                        else if (packet.header.bAssistantID == 6)    //玩家余额
                        { 
                            // Assistant 6 unpacks the refreshed player data; any other assistant
                            // ID under 103 is ignored.
                            MSG_GR_R_2_RefreshUserInfo msg = new MSG_GR_R_2_RefreshUserInfo();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu2.Instance.OnRefreshUserInfo(msg);
                        }
                        #endregion
                        break;
                    }
                case 150:
                    {
                        #region 框架消息
                        if (packet.header.bAssistantID == 1)
                        {
                            MSG_GR_R_2_ReceiveGameStatus msg = new MSG_GR_R_2_ReceiveGameStatus();
                            msg.UnPack(packet.bytes);

                            // Stored before the callback so the next assistant 2 packet decodes
                            // its body by this station. OnReceiveGameStatus itself receives no
                            // data.
                            gameStatus = msg.bGameStation;

                            GameNiuNiu2.Instance.OnReceiveGameStatus();
                        }
                        else if (packet.header.bAssistantID == 2)
                        {
                            // The body of assistant 2 depends on the stored station. Only stations
                            // 20 and 22 are unpacked. Stations 0, 1, 21, 23, 24 and 25 call
                            // OnWaitForNewGame without reading the body, and any other value is
                            // ignored.
                            switch (gameStatus)
                            {
                                case 0:    //等待准备
                                    // 未开始状态或游戏结束状态                    
                                    GameNiuNiu2.Instance.OnWaitForNewGame();
                                    break;
                                case 1:    //抢庄开始
                                    // 抢庄状态
                                    GameNiuNiu2.Instance.OnWaitForNewGame();
                                    break;
                                case 20:
                                    // Station 20 is the only one whose body is read as a
                                    // bet-or-grab status.
                                    MSG_GR_R_2_StatusBetOrHog msg = new MSG_GR_R_2_StatusBetOrHog();
                                    msg.UnPack(packet.bytes);

                                    GameNiuNiu2.Instance.OnWaitForUserBetOrHog(msg);
                                    break;

                                case 21:    //下注开始
                                    // 下注状态
                                    GameNiuNiu2.Instance.OnWaitForNewGame();
                                    break;

                                case 23:    //发牌开始
                                    // 发牌状态
                                    GameNiuNiu2.Instance.OnWaitForNewGame();
                                    break;

                                case 22:        //等待玩家开牌
                                    {
                                        // Station 22 unpacks the wait-for-show message into its
                                        // own variable, kept inside braces so its name cannot
                                        // clash with msg above.
                                        MSG_GR_R_2_WaitForShowCard msg_1 = new MSG_GR_R_2_WaitForShowCard();
                                        msg_1.UnPack(packet.bytes);
                                        GameNiuNiu2.Instance.OnWaitForUserShowCard(msg_1);
                                    }

                                    break;

                                case 24:        //游戏结束
                                    {
                                        // 游戏结束状态                   
                                        GameNiuNiu2.Instance.OnWaitForNewGame();
                                    }
                                    break;

                                case 25: //一局游戏完全结束
                                    GameNiuNiu2.Instance.OnWaitForNewGame();
                                    break;

                                default:
                                    // 其他未知状态                  
                                    break;
                            }
                        }
                        #endregion
                        // Returns true for main ID 150 whether or not any branch matched.
                        return true;
                    }
                default:
                    {
                        // Main IDs other than 180, 103 and 150 are reported as not handled.
                        return false;
                    }
            }
            // Reached after the 180 and 103 cases break, so those also return false.
            return false;
        }
    }
}
