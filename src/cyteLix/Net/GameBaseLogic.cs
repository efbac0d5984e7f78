/*
 * Routes lobby-level packets by main and assistant id to the GameBase singleton. Handler unpacks
 * the payload into the matching message type where one is needed and calls the matching GameBase
 * method; the network test is the only packet it answers itself. It returns true for the packets
 * it consumes. Any id pair not matched, and the cases that break out of their switch, end at the
 * final false.
 */
using cyteLix.Net.protcol;

namespace cyteLix.Net
{
    public class GameBaseLogic : IHandler
    {
        /// <summary>
        /// Socket used for replies and for storing the check code taken from the connect-success
        /// packet.
        /// </summary>
        public ClientSocket cs;

        public GameBaseLogic(ClientSocket _cs)
        {
            cs = _cs;
        }

        public bool Handler(NetPacket packet)
        {
            switch (packet.header.bMainID)
            {
                case 1:
                    switch (packet.header.bAssistantID)
                    {
                        // The network test is answered at once by sending an ASS_NET_TEST back.
                        case 1:
                            {
                                //游戏大厅的测试网络连接
                                ASS_NET_TEST pro = new ASS_NET_TEST();
                                cs.SendPro(pro);
                                return true;
                            }
                        //连接游戏大厅成功
                        case 3:
                            {
                                MSG_GRP_RS_ConnectSuccess pro = new MSG_GRP_RS_ConnectSuccess();
                                pro.UnPack(packet.bytes);
                                //根据二进制数据得到m_ICheckCode
                                cs.m_iCheckCode = (int)((pro.i64CheckCode - 19830408L) / 17);
                                // cs.m_iCheckCode was set just above, before the login chain
                                // starts. The constant is subtracted from i64CheckCode, the result
                                // is integer-divided by 17 and cast to int, so the value is in
                                // place before LoginGame sends anything.
                                GameBase.Instance.OnConnectServerSuccess(pro);
                                return true;
                            }
                    }
                    break;

                case 100:
                    switch (packet.header.bAssistantID)
                    {
                        case 2:
                            {
                                // Login result: OnLoginGameSuccess stores the coin limit and
                                // raises the success event.
                                MSG_GR_R_LogonResult pro = new MSG_GR_R_LogonResult();
                                pro.UnPack(packet.bytes);
                                GameBase.Instance.OnLoginGameSuccess(pro);
                                return true;
                            }
                        case 3://登录异常
                            {
                                // Login failure notifies GameBase, then breaks out, so this packet
                                // ends at the final false.
                                GameBase.Instance.OnLoginGameFail();
                                break;
                            }
                        case 4:
                            {
                                GameBase.Instance.OnLoginFinish();
                                return true;
                            }
                    }
                    break;

                case 101:
                    switch (packet.header.bAssistantID)
                    {
                        case 1:
                            {
                                MSG_GR_R_UserInfo pro = new MSG_GR_R_UserInfo();
                                pro.UnPack(packet.bytes);
                                // This user-list reply decides between requesting a seat and
                                // requesting game status.
                                GameBase.Instance.OnGetUserListSuccess(pro);
                                return true;
                            }
                        case 2:
                            {
                                // This list packet is unpacked but not passed on.
                                MSG_GR_R_UserInfo pro = new MSG_GR_R_UserInfo();
                                pro.UnPack(packet.bytes);
                                return true;
                            }
                        case 3:
                            {
                                return true;
                            }
                    }
                    break;

                case 102:
                    switch (packet.header.bAssistantID)
                    {
                        case 1:
                            {
                                //用户起立
                                MSG_GR_R_UserSitOrStand pro = new MSG_GR_R_UserSitOrStand();
                                // Assistant 1 is stand and 2 is sit; both use the same message
                                // layout.
                                pro.UnPack(packet.bytes);
                                GameBase.Instance.OnUserStand(pro);
                                return true;
                            }
                        case 2:
                            {
                                //用户坐下
                                MSG_GR_R_UserSitOrStand pro = new MSG_GR_R_UserSitOrStand();
                                pro.UnPack(packet.bytes);
                                GameBase.Instance.OnUserSit(pro);
                                return true;
                            }
                        case 5:
                            {
                                //有客户进入游戏房间
                                MSG_GR_R_UserCome pro = new MSG_GR_R_UserCome();
                                pro.UnPack(packet.bytes);
                                GameBase.Instance.OnUserComeRoom(pro);
                                return true;
                            }
                        case 6:
                            {
                                //有客户离开游戏房间
                                MSG_GR_R_UserLeft pro = new MSG_GR_R_UserLeft();
                                pro.UnPack(packet.bytes);
                                GameBase.Instance.OnUserLeaveRoom(pro);
                                return true;
                            }
                        case 8:
                            {
                                //游戏失败要处理的代码
                                if (packet.header.bHandleCode == 59) //游戏币不够
                                {
                                    // Seat failure: handle code 59 reports not enough coins with
                                    // flag true, and 60 reports already playing with flag false.
                                    // Both also re-enable desk switching through OnGetSeatMSGFail.
                                    GameBase.Instance.DebugStr("请求座位失败，金币不足");
                                    GameBase.Instance.OnGetSeatMSGFail("金币不够",true);
                                }
                                else if (packet.header.bHandleCode == 60) //正在游戏
                                {
                                    GameBase.Instance.DebugStr("正在游戏，不能换桌");
                                    GameBase.Instance.OnGetSeatMSGFail("正在游戏，不能换桌",false);
                                }
                                else if (UserInfo.gameSelected == Game.FishGame)
                                {
                                    // Any other code in the fish game goes to FishGameController;
                                    // in other games it is dropped.
                                    if (packet.header.bHandleCode != 59)//不是游戏币不够，其他原因一律要求重新请求座位
                                        FishGameController.Instance.SeatFail();
                                }
                            }
                            break;
                    }
                    break;

                case 103:
                    switch (packet.header.bAssistantID)
                    {
                        case 3:
                            {//默认为游戏开始不知道是否是游戏开始还是别的东西
                                MSG_GR_RS_UserAgree pro = new MSG_GR_RS_UserAgree();
                                pro.UnPack(packet.bytes);
                                // Agree packets update seat states in the user list and raise the
                                // agree events.
                                GameBase.Instance.OnUserAgree(pro);
                                return true;
                            }
                    }
                    break;

                case 106:
                    switch (packet.header.bAssistantID)
                    {
                        case 1:
                            {
                                //暂时先不处理
                                return true;
                            }
                    }
                    break;

                case 107:
                    switch (packet.header.bAssistantID)
                    {
                        //得到保险柜处理事件
                        case 9:
                            {//成功从保险柜中取出金币
                                MSG_GR_R_SafeBoxGetOrSave pro = new MSG_GR_R_SafeBoxGetOrSave();
                                pro.UnPack(packet.bytes);
                                // Assistants 9 (withdraw) and 11 (deposit) change the cached money
                                // only when bHandleCode is 2. Either way the packet ends at the
                                // final false.
                                if (packet.header.bHandleCode == 2)
                                {
                                    GameBase.Instance.OnSafeBoxGetCoin(pro);
                                }
                            }
                            break;
                        //保险柜存取款
                        case 11:
                            {
                                MSG_GR_R_SafeBoxGetOrSave pro = new MSG_GR_R_SafeBoxGetOrSave();
                                pro.UnPack(packet.bytes);
                                if (packet.header.bHandleCode == 2)
                                {
                                    GameBase.Instance.OnSafeBoxSaveCoin(pro);
                                }
                            }
                            break;
                       // 获取开启保险柜状态
                        case 6:
                            break;
                    }
                    break;
            }

            // Reached by unmatched ids and by every case that breaks instead of returning.
            return false;
        }
    }
}
