/*
 * Dispatches packets for the TongBi NiuNiu table to the GameNiuNiuTongBi singleton. Main ID 180
 * carries start, card, show, game-over and a further event with assistant 66. Main ID 103 carries
 * only the balance refresh. Main ID 150 carries the frame messages: assistant 1 stores the station
 * taken from the nested bData and forwards the whole message, and assistant 2 is decoded by that
 * stored station. Handler returns true only for main ID 150.
 */
using UnityEngine;
using cyteLix.Net.protcol;

namespace cyteLix.Net
{
    //通比牛牛
    public class GameLogicNiuNiuTongBi : IHandler
    {
        /// <summary>
        /// Kept for the handler's lifetime; this class never sends through it.
        /// </summary>
        public ClientSocket cs;	//网络类
        public GameLogicNiuNiuTongBi(ClientSocket cs)
        {
            this.cs = cs;
        }

        /// <summary>
        /// Station from the latest frame assistant 1. Its initial 0 matches no case in the
        /// assistant 2 switch, so an assistant 2 received first is ignored.
        /// </summary>
        int gameStatus = 0;
        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="packet">返回包</param>
        public bool Handler(NetPacket packet)
        {
            // Unlisted main IDs return false from the default case.
            switch (packet.header.bMainID)
            {
                case 180:
                    {
                        #region 游戏服
                        // Assistants 51, 52, 53, 65 and 66 each unpack their own message and pass
                        // it on; other IDs under 180 are ignored.
                        if (packet.header.bAssistantID == 51)
                        {
                            //开始游戏
                            MSG_GR_R_TB_StartGame msg = new MSG_GR_R_TB_StartGame();
                            msg.UnPack(packet.bytes);
                            GameNiuNiuTongBi.Instance.OnStartGame(msg);
                        }
                        else if (packet.header.bAssistantID == 52)
                        {
                            MSG_GR_R_TB_GetCard msg = new MSG_GR_R_TB_GetCard();
                            msg.UnPack(packet.bytes);
                            GameNiuNiuTongBi.Instance.OnGetCard(msg);
                        }
                        else if (packet.header.bAssistantID == 53)
                        {
                            MSG_GR_RS_TB_ShowCard msg = new MSG_GR_RS_TB_ShowCard();
                            msg.UnPack(packet.bytes);
                            GameNiuNiuTongBi.Instance.OnShowCard(msg);
                        }
                        else if (packet.header.bAssistantID == 65)
                        {
                            MSG_GR_R_TB_OnGameOver msg = new MSG_GR_R_TB_OnGameOver();
                            msg.UnPack(packet.bytes);
                            GameNiuNiuTongBi.Instance.OnGameOver(msg);
                        }
                        else if (packet.header.bAssistantID == 66)
                        {
                            MSG_GR_RS_TB_Col msg = new MSG_GR_RS_TB_Col();
                            msg.UnPack(packet.bytes);
                            GameNiuNiuTongBi.Instance.OnCol(msg);
                        }
                        #endregion
                        break;
                    }
                case 150:
                    {
                        #region 框架消息
                        if (packet.header.bAssistantID == 1)
                        {
                            MSG_GR_R_TB_ReceiveGameStatus msg = new MSG_GR_R_TB_ReceiveGameStatus();
                            msg.UnPack(packet.bytes);
                            // The station is read from the nested bData field, unlike the other
                            // NiuNiu handlers where it sits on the message itself. It is stored
                            // before the callback, which here also receives the full message.
                            gameStatus = msg.bData.bGameStation;
                            GameNiuNiuTongBi.Instance.OnReceiveGameStatus(msg);
                        }
                        else if (packet.header.bAssistantID == 2)
                        {
                            // 服务器告诉客户端当前游戏状态
                            switch (gameStatus)
                            {
                                // Only stations 1, 20, 22 and 23 are decoded; any other stored
                                // value, including 0, matches no case and the packet is dropped.
                                case 1:
                                    MSG_GR_R_TB_WaitAgreeStatus msg = new MSG_GR_R_TB_WaitAgreeStatus();
                                    msg.UnPack(packet.bytes);
                                    GameNiuNiuTongBi.Instance.OnWaitUserAgree(msg);
                                    break;

                                case 20:
                                    // 开牌状态
                                    {
                                        // Station 20 is decoded as a show-card body and passed to
                                        // OnSendCard.
                                        MSG_GR_R_TB_OnShowCard msgTemp = new MSG_GR_R_TB_OnShowCard();
                                        msgTemp.UnPack(packet.bytes);
                                        GameNiuNiuTongBi.Instance.OnSendCard(msgTemp);                                
                                    }
                                    break;

                                case 22:
                                    {
                                        MSG_GR_R_TB_WaitForShowCard msgTemp = new MSG_GR_R_TB_WaitForShowCard();
                                        msgTemp.UnPack(packet.bytes);
                                        GameNiuNiuTongBi.Instance.OnWaitForShowCard(msgTemp);
                                    }
                                    break;

                                case 23:
                                    // 比牌状态
                                    {
                                        // Station 23 unpacks the wait-for-next body and passes it
                                        // to OnWaitForNewGame.
                                        MSG_GR_R_TB_WaitForNet msgTemp = new MSG_GR_R_TB_WaitForNet();
                                        msgTemp.UnPack(packet.bytes);
                                        GameNiuNiuTongBi.Instance.OnWaitForNewGame(msgTemp);
                                    }                                    
                                    break;
                            }
                        }
                        #endregion
                        // Main ID 150 returns true whether or not a case matched.
                        return true;
                    }
                case 103:
                    {
                        #region 登录服
                        // Only the balance refresh is handled under 103; there is no leave branch
                        // in this handler.
                        if (packet.header.bAssistantID == 6)    //玩家余额
                        {     
                            MSG_GR_R_TB_RefreshUserInfo msg = new MSG_GR_R_TB_RefreshUserInfo();
                            msg.UnPack(packet.bytes);
                            GameNiuNiuTongBi.Instance.OnRefreshUserInfo(msg);
                        }
                        #endregion
                        break;
                    }
                default:
                    {
                        // Main IDs other than 180, 150 and 103 are reported as not handled.
                        return false;
                    }
            }
            // Reached after the 180 and 103 cases break, so both return false.
            return false;
        }
    }
}
