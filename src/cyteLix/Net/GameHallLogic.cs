/*
 * Routes lobby-server packets to the GameHall singleton. Handler switches on the header's main ID
 * and then on the assistant ID. Where a body is used, it unpacks it into the matching message type
 * and calls the matching GameHall callback. Many results are judged only by the header's handle
 * code, which becomes a fixed Chinese text or a text with the code appended. The held ClientSocket
 * is used in two places: it stores the check code derived on connect, and it sends the echo reply.
 * Handler returns true on every path, including main IDs and assistant IDs it does not recognise.
 */
using UnityEngine;
using cyteLix.Net.protcol;

namespace cyteLix.Net
{
	/// <summary>
	/// Stateless apart from the socket reference, so one instance can serve every lobby packet in
	/// turn.
	/// </summary>
	class GameHallLogic:IHandler
	{
		/// <summary>
		/// Receives the check code computed on connect and sends the echo reply; nothing else here
		/// touches it.
		/// </summary>
		public ClientSocket	cs;	//网络类
		public GameHallLogic(ClientSocket cs)
        {
			// Stores the given socket as is; later use of cs assumes the caller passed a usable
			// one.
			this.cs = cs;
        }
		/// <summary>
		/// 处理消息
		/// </summary>
		/// <param name="packet">返回包</param>
		public bool Handler(NetPacket packet)
		{
			// Each case tests its own assistant IDs; any main/assistant pair not matched below
			// reaches the final return without calling GameHall.
			switch (packet.header.bMainID)
			{
				case 1:
					{
						#region MDM_CONNECT
						// Assistant 3 is the connect success reply, assistant 1 the server echo;
						// other assistant IDs under main ID 1 do nothing.
						if (packet.header.bAssistantID == 3)//连接服务器成功
						{
							MSG_GRP_RS_ConnectSuccess msg = new MSG_GRP_RS_ConnectSuccess();
							// After unpacking, the socket's check code becomes (i64CheckCode −
							// 19830408) / 17, using long integer division and then a cast to int.
							// For example, 19830476 gives 68 / 17 = 4. It is stored before
							// GameHall is notified, so the new value is already in place when that
							// callback runs.
							msg.UnPack(packet.bytes);
							//这里计算验证包
							cs.m_iCheckCode = (int)((msg.i64CheckCode - 19830408L) / 17L);

							GameHall.Instance.OnConnectToServerSuccess(msg);
						}
						else if(packet.header.bAssistantID == 1)//echo
                        {
							// Replies to the echo with a freshly built ASS_NET_TEST and returns at
							// once, skipping the rest of the switch.
							ASS_NET_TEST retTest = new ASS_NET_TEST();
							this.cs.SendPro(retTest);
							return true;
                        }
						#endregion
						break;
					}
				case 100:	//游戏网络通讯 
					{
						#region 登录服务MDM_GR_SOCKET
						if (packet.header.bAssistantID == 5)	//登录成功
						{
							// Only the success reply carries a body that is unpacked; the failure
							// and notice branches below use only header fields.
							MSG_GP_R_LogonResult msg = new MSG_GP_R_LogonResult();
							msg.UnPack(packet.bytes);

							GameHall.Instance.OnLoginSuccess(msg);
						}
                        else if(packet.header.bAssistantID == 6)//登录失败
                        {
							// The handle code picks the failure text. Codes 2, 3, 4, 5, 7, 11 and
							// 34 have fixed texts, and any other code is appended as a number; for
							// example, code 9 gives "登录失败，错误代码：9". Every path ends in OnLoginFail.
							if (packet.header.bHandleCode == 2)
							{
								string str = "登录失败，用户名错误！";
								GameHall.Instance.OnLoginFail(str);
							}
							else if (packet.header.bHandleCode == 3)
							{
								string str = "登录失败，密码错误！";
								GameHall.Instance.OnLoginFail(str);
							}
							else if (packet.header.bHandleCode == 4)
							{
								string str = "登录失败，用户账号禁用！";
								GameHall.Instance.OnLoginFail(str);
							}
							else if (packet.header.bHandleCode == 5)
							{
								string str = "登录失败，登录IP禁止！";
								GameHall.Instance.OnLoginFail(str);
							}
							else if (packet.header.bHandleCode == 7)
							{
								string str = "登录失败，密码禁止效验！";
								GameHall.Instance.OnLoginFail(str);
							}
							else if(packet.header.bHandleCode == 11)
							{
								string str = "登录失败，此帐号已登录！";
								GameHall.Instance.OnLoginFail(str);
							}
							else if(packet.header.bHandleCode == 34)
							{
								//验证码错误
								string str = "登录失败，验证码错误！";
								GameHall.Instance.OnLoginFail(str);
							}
							else
							{
								string str = "登录失败，错误代码：" + packet.header.bHandleCode;
								GameHall.Instance.OnLoginFail(str);
							}
						}
						else if(packet.header.bAssistantID == 7)//异地登录
						{
							// Assistants 7, 8 and 11 each send a fixed text to a different
							// GameHall callback and ignore the body.
							string str = "异地登录！";
							GameHall.Instance.OnLoginUnLocal(str);
						}
						else if (packet.header.bAssistantID == 8)//帐号锁定
						{
							string str = "您的帐号已锁定机器，请解锁后再试！";
							GameHall.Instance.OnLoginLock(str);
						}
						else if (packet.header.bAssistantID == 11)//帐号绑定微信
						{
							string str = "帐号已绑定微信，请使用其它帐号登录！";
							GameHall.Instance.OnLoginLockMobileCode(str);
						}
						#endregion
						break;
					}
				case MAIN_ID.MAIN_HALL_INFO://游戏列表
					{
						#region 游戏列表
						// Assistants 1–3 unpack game kinds, game names and rooms into their own
						// message types; assistant 4 ignores the body.
						if (packet.header.bAssistantID == 1)//获取游戏种类
						{
							MSG_GP_R_GameKindInfo msgTemp = new MSG_GP_R_GameKindInfo();
							msgTemp.UnPack(packet.bytes);

							GameHall.Instance.OnGetGameKindList(msgTemp);
						}
                        else if(packet.header.bAssistantID == 2)//获取游戏名称
                        {
							MSG_GP_R_GameNameInfo msgTemp = new MSG_GP_R_GameNameInfo();
							msgTemp.UnPack(packet.bytes);

							GameHall.Instance.OnGetGameNameList(msgTemp);
						}
						else if(packet.header.bAssistantID == 3)//获取房间列表
						{
							MSG_GP_R_RoomListInfo msgTemp = new MSG_GP_R_RoomListInfo();
							msgTemp.UnPack(packet.bytes);

							GameHall.Instance.OnGetRoomList(msgTemp);
						}
						else if(packet.header.bAssistantID == 4)//获取用户列表
						{
							// No list data is read here; the callback receives only this fixed
							// text.
							string str = "获取人数列表------------------";
							GameHall.Instance.OnGetUserList(str);
						}
						#endregion
						break;
					}
				case MAIN_ID.MAIN_PHONE://大厅辅助功能
					{
						#region 大厅辅助功能
						// Only assistant 1 is handled under this main ID; other assistant IDs are
						// ignored.
						if (packet.header.bAssistantID == 1)//获取锁机信息
						{
							MSG_GP_R_LockPhone msgTemp = new MSG_GP_R_LockPhone();
							msgTemp.UnPack(packet.bytes);

							GameHall.Instance.OnGetLockDevice(msgTemp);
						}
						#endregion
						break;
					}
				case 107://系统通知
					{
						#region 系统通知
						if (packet.header.bAssistantID == 3)//系统文字通知 
						{
							// The unpacked notice goes straight to UpdateSystemMsg; only assistant
							// 3 is handled.
							MSG_GP_R_SystemMsg msgTemp = new MSG_GP_R_SystemMsg();
							msgTemp.UnPack(packet.bytes);

							GameHall.Instance.UpdateSystemMsg(msgTemp);
						}
						#endregion
						break;
					}
				case 111:
					{
						#region 广播消息
						if (packet.header.bAssistantID == 6)
						{
							// Uses the same message type as the bank transfer reply (main bank ID,
							// assistant 24). Here no handle code is checked, and the message goes
							// to the receive-coin callback instead.
							MSG_GP_RS_SendOrGetMoney msgTemp = new MSG_GP_RS_SendOrGetMoney();
							msgTemp.UnPack(packet.bytes);
							GameHall.Instance.OnReceiveUserCoinSuccess(msgTemp);
						}
						#endregion
						break;
					}
				case 115://保险箱
					{
						#region 保险箱信息
						if (packet.header.bAssistantID == 3)
						{
							// Handle code 1 alone means success. Any other value, including 0, is
							// a failure whose text ends with the code; for example, 6 gives
							// "用户密码修改失败，错误代码：6".
							if (packet.header.bHandleCode == 1)
							{
								string str= "用户密码修改成功！";
								GameHall.Instance.OnChangePasswordSuccess(str);
							}
							else
							{
								string str = "用户密码修改失败，错误代码："+ packet.header.bHandleCode;
								GameHall.Instance.OnChangePasswordFail(str);
							}
						}
						else if(packet.header.bAssistantID == 10)	//通过ID来获取名字
						{
							// Assistant 10 unpacks the lookup-by-ID reply and hands the whole
							// message to GameHall.
							MSG_GP_RS_GetNameByID msgTemp = new MSG_GP_RS_GetNameByID();
							msgTemp.UnPack(packet.bytes);
							GameHall.Instance.OnGetUserNameById(msgTemp);

						}
						#endregion
						break;
					}
				case MAIN_ID.MAIN_MONEY://银行
					{
						#region 银行MDM_RS_USER
						if (packet.header.bAssistantID == 28)
						{
							// Same rule as the user password change: code 1 is success, and any
							// other code is appended to the failure text.
							if (packet.header.bHandleCode == 1)
							{
								string str = "银行密码修改成功！";
								GameHall.Instance.OnChangeSafeBoxPasswordSuccess(str);
							}
							else
							{
								string str = "银行密码修改失败，错误代码：" + packet.header.bHandleCode;
								GameHall.Instance.OnChangeSafeBoxPasswordFail(str);
							}
						}
						else if (packet.header.bAssistantID == 21)
						{
							//检查银行密码
							MSG_GP_RS_OpenSafeBox msg = new MSG_GP_RS_OpenSafeBox();
							// Unlike the neighbouring branches, this one checks no handle code;
							// the unpacked message is passed on as is.
							msg.UnPack(packet.bytes);
							GameHall.Instance.OnOpenSafeBox(msg);
						}
						else if (packet.header.bAssistantID == 22)
						{
							//打开银行信息帐户
							if (packet.header.bHandleCode == 0)
							{
								// Unpacked and reported only when the handle code is 0; any other
								// code produces no callback at all.
								MSG_GP_R_GetGameCoin msg = new MSG_GP_R_GetGameCoin();
								msg.UnPack(packet.bytes);

								GameHall.Instance.OnGetGameCoinSuccess(msg);
							}
						}
						else if (packet.header.bAssistantID == 23)
						{
							//取出存款信息
							MSG_GP_RS_BankGetOrSave msg = new MSG_GP_RS_BankGetOrSave();
							// Success and failure are read from the unpacked message's header
							// rather than packet.header. operate_type 1 is a withdrawal and 2 a
							// deposit; any other value produces no callback.
							msg.UnPack(packet.bytes);
							if (msg.operate_type == 1)
							{
								if (msg.header.bHandleCode == 0)
								{
                                    //取款成功
                                    GameHall.Instance.OnGetCoinSuccess(msg);
								}
								else
								{
									// Only the not-enough-money and wrong-password situations have
									// texts. Any other failure code leaves strTips empty, and
									// OnGetCoinFail then receives an empty string.
									string strTips = string.Empty;
									switch (msg.header.bHandleCode)
									{
										case ((int)SituationType.ST_NOT_ENOUGH_MONEY):
											strTips = "取金币失败,余额不足!";
											break;
										case ((int)SituationType.ST_NOT_SAME_PASSWORD):
											strTips = "取金币失败,错误密码!";
											break;
									}
									GameHall.Instance.OnGetCoinFail(strTips);
								}
							}
							else if (msg.operate_type == 2)
							{
								if (msg.header.bHandleCode == 0)
								{
                                    //存款成功
                                    GameHall.Instance.OnSaveCoinSuccess(msg);
								}
								else
								{
									// Same mapping as withdrawal: an unlisted failure code passes
									// an empty string to OnSaveCoinFail.
									string strTips = string.Empty;
									switch (msg.header.bHandleCode)
									{
										case ((int)SituationType.ST_NOT_ENOUGH_MONEY):
											strTips = "存入金币失败,余额不足!";
											break;
										case ((int)SituationType.ST_NOT_SAME_PASSWORD):
											strTips = "存入金币失败,错误密码!";
											break;
									}
									GameHall.Instance.OnSaveCoinFail(strTips);
								}
							}
						}
						else if (packet.header.bAssistantID == 24)
						{
							//赠送操作信息
							MSG_GP_RS_SendOrGetMoney msg = new MSG_GP_RS_SendOrGetMoney();
							msg.UnPack(packet.bytes);
							// For transfers, success is handle code 2, not the 0 used by withdraw
							// and deposit; any other code is a failure.
							if (msg.header.bHandleCode == 2)
							{
								//赠送成功
								GameHall.Instance.OnSendCoinSuccess(msg);
							}
							else
							{
								// Nine situation codes have texts. An unlisted code leaves errTips
								// empty, so the callback receives only the "赠送失败：" prefix.
								string errTips = string.Empty;
								switch (msg.header.bHandleCode)
								{
									case ((int)SituationType.ST_TRANSFER_NORMAL):
										errTips = "赠送错误";
										break;
									case ((int)SituationType.ST_TRANSFER_NOTFIND):
										errTips = "赠送目标不存在";
										break;
									case ((int)SituationType.ST_TRANSFER_PASSWORD):
										errTips = "保险箱密码错误";
										break;
									case ((int)SituationType.ST_TRANSFER_NOMONEY):
										errTips = "银行总额太小";
										break;
									case ((int)SituationType.ST_TRANSFER_LIMIT_MONEY):
										errTips = "单笔赠送数目太少";
										break;
									case ((int)SituationType.ST_TRANSFER_LIMIT_MONEY_MULI):
										errTips = "单笔赠送数目必须是某数的倍数";
										break;
									case ((int)SituationType.ST_TRANSFER_LIMIT_NOTENOUGH_MONEY):
										errTips = "银行金额不够本次赠送";
										break;
									case ((int)SituationType.ST_TRANSFER_TOOOFTEN):
										errTips = "当天赠送的次数太多了";
										break;
									case ((int)SituationType.ST_TRANSFER_PROHIBIT):
										errTips = "不准许普通用户转账";
										break;
								}
								string strFailInfo = "赠送失败：" + errTips;
								GameHall.Instance.OnSendCoinFail(strFailInfo);
							}
						}
						#endregion
						break;
					}
				case MAIN_ID.MAIN_MOBILE://账户服务
					{
						#region MDM_GP_USER_SERVICE
						if (packet.header.bAssistantID == 1)	//注册用户
						{
							// Handle code 1 is success and passes the whole message on; codes 2–5
							// pass a fixed failure text; any other code produces no callback.
							MSG_GP_RS_MobileRegister msg = new MSG_GP_RS_MobileRegister();
							msg.UnPack(packet.bytes);
							// Empty by default but assigned in every failure case before use.
							string strLoginInfo = string.Empty;
							switch (msg.header.bHandleCode)
							{
								case 1:
									GameHall.Instance.OnRegisterSuccess(msg);
									break;
								case 2:
									strLoginInfo = "注册失败，此帐号已存在！";
									GameHall.Instance.OnRegisterFail(strLoginInfo);
									break;
								case 3:
									strLoginInfo = "注册失败，此昵称已存在！";
									GameHall.Instance.OnRegisterFail(strLoginInfo);
									break;
								case 4:
									strLoginInfo = "注册失败，手机号不符合要求";
									GameHall.Instance.OnRegisterFail(strLoginInfo);
									break;
								case 5:
                                    strLoginInfo = "注册失败，本手机已超过最大注册数！";
									GameHall.Instance.OnRegisterFail(strLoginInfo);
									break;
							}
						}
						else if (packet.header.bAssistantID == 3)    //获取版本号
						{
							// Assistants 3, 4 and 5 each unpack their reply and pass it on without
							// checking the handle code.
							MSG_GP_R_GetVersion msg = new MSG_GP_R_GetVersion();
							msg.UnPack(packet.bytes);
							GameHall.Instance.OnGetVersionSuccess(msg);
						}
						else if (packet.header.bAssistantID == 4)    //获取大厅和最新游戏列表
						{
							MSG_GP_R_Mobile_Get_VER msg = new MSG_GP_R_Mobile_Get_VER();
							msg.UnPack(packet.bytes);
							GameHall.Instance.OnGetGamePower(msg);
						}
						else if (packet.header.bAssistantID == 5)    //游戏储值开关
						{
							MSG_GP_R_GameSwitch msg = new MSG_GP_R_GameSwitch();
							msg.UnPack(packet.bytes);
							GameHall.Instance.OnGetSwitchOrder(msg);
						}
						#endregion
						break;
					}
				// Unknown main IDs are ignored here but still reported as handled by the return
				// below.
				default:
					{
						break;
					}
			}
			// Every branch that breaks ends here, so Handler never returns false.
			return true;
		}
	}
}
