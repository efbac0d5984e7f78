/*
 * Dispatches packets for the NiuNiu4 table to the GameNiuNiu4 singleton. It uses the same main IDs
 * and assistant IDs as the other NiuNiu handler, with its own message types. Frame assistant 1
 * stores the station in gameStatus, and assistant 2 is then decoded by that stored value. Here,
 * most waiting stations pass an amount to OnWaitForNewGame. Handler returns true only for main ID
 * 150, and false for 180, 103 and any other main ID.
 */
using UnityEngine;
using cyteLix.Net.protcol;

namespace cyteLix.Net
{
    //牛牛4
    public class GameLogicNiuNiu4 : IHandler
    {
        /// <summary>
        /// Stored for the handler's lifetime; no code in this class sends through it.
        /// </summary>
        public ClientSocket cs;	//网络类
        public GameLogicNiuNiu4(ClientSocket cs)
        {
            this.cs = cs;
        }

        /// <summary>
        /// Station from the latest frame assistant 1. It starts at 0, so an assistant 2 received
        /// first is decoded as the waiting-for-ready body.
        /// </summary>
        int gameStatus = 0;
        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="packet">返回包</param>
        public bool Handler(NetPacket packet)
        {
            // Unlisted main IDs reach the default case and return false.
            switch (packet.header.bMainID)
            {
                case 180:
                    {
                        #region 游戏服
                        // As in the other NiuNiu handler, 55, 56 and 57 are independent ifs before
                        // the chain from 51, but only one can match a given ID.
                        if (packet.header.bAssistantID == 55)
                        {
                            MSG_GR_RS_4_HogBegin msg = new MSG_GR_RS_4_HogBegin();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnHogBegin(msg);
                        }
                        if (packet.header.bAssistantID == 56)
                        {
                            // 抢庄结果
                            MSG_GR_R_4_HogResult msg = new MSG_GR_R_4_HogResult();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnHogResult(msg);
                        }
                        if (packet.header.bAssistantID == 57)
                        {
                            // 抢庄结束
                            MSG_GR_R_4_HogFinish msg = new MSG_GR_R_4_HogFinish();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnHogFinish(msg);
                        }
                        if (packet.header.bAssistantID == 51)
                        {
                            // 开始下注
                            MSG_GR_R_4_BetBegin msg = new MSG_GR_R_4_BetBegin();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnBetBegin(msg);
                        }
                        else if (packet.header.bAssistantID == 92)
                        {
                            // 下注结果
                            MSG_GR_R_4_BetResult msg = new MSG_GR_R_4_BetResult();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnBetResult(msg);
                        }
                        else if (packet.header.bAssistantID == 52)
                        {
                            // 开始发牌               
                            MSG_GR_R_4_SendCardBegin msg = new MSG_GR_R_4_SendCardBegin();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnSendCardBegin(msg);
                        }
                        else if (packet.header.bAssistantID == 54)
                        {
                            // 发牌结果
                            MSG_GR_R_4_SendCardResult msg = new MSG_GR_R_4_SendCardResult();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnSendCardResult(msg);
                        }
                        else if (packet.header.bAssistantID == 59)
                        {
                            // 开始摊牌
                            MSG_GR_R_4_ShowBegin msg = new MSG_GR_R_4_ShowBegin();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnShowBegin(msg);
                        }
                        else if (packet.header.bAssistantID == 101)
                        {
                            // 开牌结果
                            MSG_GR_R_4_ShowCardResult msg = new MSG_GR_R_4_ShowCardResult();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnShowResult(msg);
                        }
                        else if (packet.header.bAssistantID == 65)
                        {
                            // 游戏结束
                            MSG_GR_R_4_GameEnd msg = new MSG_GR_R_4_GameEnd();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnGameEnd(msg);
                        }
                        #endregion
                        break;
                    }
                case 103://登录服
                    {
                        #region 登录服
                        if (packet.header.bAssistantID == 5)	//用户离开
                        {                             
                            // The leave notice carries only the handle code, which is passed as an
                            // int; no body is read.
                            GameNiuNiu4.Instance.OnGameOver((int)packet.header.bHandleCode);
                        }
                        else if (packet.header.bAssistantID == 6)    //玩家余额
                        {
                            // Assistant 6 unpacks the balance refresh; other assistant IDs under
                            // 103 are ignored.
                            MSG_GR_R_4_RefreshUserInfo msg = new MSG_GR_R_4_RefreshUserInfo();
                            msg.UnPack(packet.bytes);
                            GameNiuNiu4.Instance.OnRefreshUserInfo(msg);                          
                        }
                        #endregion
                        break;
                    }
                case 150:
                    {
                        #region 框架消息
                        if (packet.header.bAssistantID == 1)
                        {
                            MSG_GR_R_4_ReceiveGameStatus msg = new MSG_GR_R_4_ReceiveGameStatus();
                            msg.UnPack(packet.bytes);

                            // Must be set before assistant 2 arrives, since that packet's layout
                            // is chosen from it.
                            gameStatus = msg.bGameStation;

                            GameNiuNiu4.Instance.OnReceiveGameStatus();
                        }
                        else if (packet.header.bAssistantID == 2)
                        {
                            // Stations 0 and 1 unpack the wait-agree body and pass its
                            // iRobNtMoney. Station 25 does the same from the wait-for-next body.
                            // Stations 21, 23 and 24 read nothing and pass a fixed 10000. Stations
                            // 20 and 22 unpack their own messages, and any other station matches
                            // no case and is ignored.
                            switch (gameStatus)
                            {
                                case 0:    //等待准备
                                    {
                                        // 未开始状态或游戏结束状态
                                        MSG_GR_R_4_WaitAgreeStatus msg = new MSG_GR_R_4_WaitAgreeStatus();
                                        msg.UnPack(packet.bytes);
                                        // Each case declares msg inside its own braces, which lets
                                        // the same name be reused across cases.
                                        GameNiuNiu4.Instance.OnWaitForNewGame(msg.iRobNtMoney);
                                    }
                                    break;
                                case 1:    //抢庄开始
                                    {
                                        // 抢庄状态
                                        MSG_GR_R_4_WaitAgreeStatus msg = new MSG_GR_R_4_WaitAgreeStatus();
                                        msg.UnPack(packet.bytes);
                                        GameNiuNiu4.Instance.OnWaitForNewGame(msg.iRobNtMoney);
                                    }
                                    break;
                                case 20:  
                                    {
                                        // Station 20 unpacks the bet-or-grab status and hands the
                                        // whole message on.
                                        MSG_GR_R_4_StatusBetOrHog msg = new MSG_GR_R_4_StatusBetOrHog();
                                        msg.UnPack(packet.bytes);
                                        GameNiuNiu4.Instance.OnWaitForUserBetOrHog(msg);
                                    }        
                                    break;

                                case 21:    //下注开始
                                    {
                                        // 下注状态
                                        GameNiuNiu4.Instance.OnWaitForNewGame(10000);                                                       
                                    }
                                    break;

                                case 23:    //发牌开始
                                    {
                                        // 发牌状态
                                        GameNiuNiu4.Instance.OnWaitForNewGame(10000);
                                    }
                                    break;

                                case 22:        //等待玩家开牌
                                    {
                                        MSG_GR_R_4_WaitForShowCard msg = new MSG_GR_R_4_WaitForShowCard();
                                        msg.UnPack(packet.bytes);
                                        // Station 22 unpacks the wait-for-show message and passes
                                        // it on.
                                        GameNiuNiu4.Instance.OnWaitForUserShowCard(msg);
                                    }

                                    break;

                                case 24:        //游戏结束
                                    {
                                        // 游戏结束状态                   
                                        GameNiuNiu4.Instance.OnWaitForNewGame(10000);
                                    }
                                    break;

                                case 25: //一局游戏完全结束
                                    {
                                        MSG_GR_R_4_WaitForNext msg = new MSG_GR_R_4_WaitForNext();
                                        msg.UnPack(packet.bytes);
                                        // The amount comes from the wait-for-next message's
                                        // iRobNtMoney rather than the wait-agree message used for
                                        // stations 0 and 1.
                                        GameNiuNiu4.Instance.OnWaitForNewGame(msg.iRobNtMoney);
                                    }
                                    break;                              
                            }
                        }
                        #endregion
                        // Every assistant ID under main ID 150 returns true, matched or not.
                        return true;
                    }
                default:
                    {
                        // Main IDs outside 180, 103 and 150 return false.
                        return false;
                    }
            }
            // The 180 and 103 cases break to here and so return false.
            return false;
        }
    }
}
