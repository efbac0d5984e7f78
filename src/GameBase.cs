/*
 * Drives one game-room session. It opens the socket, registers the lobby handler plus one game
 * handler, and pumps the network manager every frame so server packets reach the On... methods
 * below. The expected sequence is: connect; LoginGame on the connect-success packet; then a
 * user-list packet, which triggers either a seat request or, for a player already mid-game, a
 * game-status request. The On... handlers keep userlist and the static UserInfo seat fields in
 * step, and raise events for the own player and for others at the same desk. A static instance set
 * in Awake lets the packet handlers reach this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using cyteLix.Net;
using cyteLix.Net.protcol;
using System.Text;
using System;

/// <summary>
/// 这是一个基类，提供对游戏进行初始化，创建网络连接服务，并且提供了一些常用方法。
/// </summary>
public class GameBase : MonoBehaviour
{
    #region 事件注册相关
    //通知登录游戏大厅成功
    public delegate void loginGameSuccessDelegate();
    public delegate void loginGameFailDelegate(string str);
    public delegate void getSeatMSGFailDelegate(string str,bool flag);
    public delegate void UserSitDelegate(int userID);//用户坐下的代理
    public delegate void UserStandDelegate(int chairID);//用户站起的代理
    public delegate void userAgreeDelegate(int chairID);//用户同意开始的代理
    public event loginGameSuccessDelegate loginGameSuccessEvent;
    public event loginGameFailDelegate loginGameFailEvent;
    public event getSeatMSGFailDelegate getSeatMSGFailEvent;
    //用户事件
    public event UserSitDelegate mUserSitEvent;
    public event UserSitDelegate otherUserSitEvent;
    public event UserStandDelegate mUserStandEvent;
    public event UserStandDelegate otherUserStandEvent;
    public event userAgreeDelegate userAgreeEvent;
    public event userAgreeDelegate otherUserAgreeEvent;
    #endregion

    /// <summary>
    /// Set in Awake. If several GameBase objects wake, the last one wins, and the packet handlers
    /// call through it.
    /// </summary>
    private static GameBase _instance;//对象自己
    [HideInInspector]
    public ClientSocket client;
    [HideInInspector]
    public GameBaseLogic gbl;//平台游戏逻辑对象
    [HideInInspector]
    public bool isConnectError = false;//网络是否发生异常
    /// <summary>
    /// Keyed by dwUserID. Entries are added on user-list and user-come packets and removed on
    /// user-left. Sit, stand, agree and safe-box packets change them in place.
    /// </summary>
    public Dictionary<int, UserInfoStruct> userlist = new Dictionary<int, UserInfoStruct>();//存储游戏桌子上所有玩家信息对象

    /// <summary>
    /// One-shot guards used by OnGetUserListSuccess. GetSeatMSG and GetGameStatus clear them and
    /// nothing here sets them back, so a later user-list packet does not resend those requests.
    /// </summary>
    private bool isGetSeatMSG = true;    //是否可以发送获取座位协议
    private bool isGetGameStatus = true; //是否可以发送获取游戏状态
    /// <summary>
    /// Cleared by SwitchDesk when it sends a seat request. Set again by a seat success or failure
    /// reply, or by the 1.5 second OpenSwitchDesk timer.
    /// </summary>
    private bool switchDeskFlag = true;  //换桌的标记，true可以换桌，false不能换桌


    public static GameBase Instance
    {
        get { return _instance; }
    }

    //初始化
    void Awake()
    {
        _instance = this;
    }

    //开始函数
    void Start()
    {
        //开始就连接服务器
        ConnectToServer();
        //设置断开连接代理函数
        client.DisconnectEvent += OnBreakConnect;
    }

    /// <summary>
    /// Each frame, lets the network manager that holds the handlers registered in ConnectToServer
    /// process incoming data.
    /// </summary>
    void Update()
    {
        //循环读取协议函数
        client.netManager.OnUpdate();
    }

    #region 服务通讯相关

    /// <summary>
    /// 启动连接服务器
    /// </summary>
    public void ConnectToServer()
    {
        UserInfo.isForceQuit = false;
        // Every call clears the forced-quit mark and replaces client and gbl with new objects.
        client = new ClientSocket();
        //游戏大厅逻辑对象
        gbl = new GameBaseLogic(client);

        // The lobby handler is registered first, then at most one game handler chosen by
        // UserInfo.gameSelected. A game not listed gets only the lobby handler.
        client.netManager.AddHandler(gbl);

        switch (UserInfo.gameSelected)
        {
            case Game.NiuNiu2:
                GameLogicNiuNiu2 gln2 = new GameLogicNiuNiu2(client);
                client.netManager.AddHandler(gln2);
                break;

            case Game.NiuNiu4:
                GameLogicNiuNiu4 gn4 = new GameLogicNiuNiu4(client);
                client.netManager.AddHandler(gn4);
                break;

            case Game.NiuNiuTongBi:
                GameLogicNiuNiuTongBi gnTB = new GameLogicNiuNiuTongBi(client);
                client.netManager.AddHandler(gnTB);
                break;

            case Game.FishGame:
                FishGameBaseHandler fh = new FishGameBaseHandler(client);
                client.netManager.AddHandler(fh);
                break;

            default:
                break;
        }

        
        //配置服务器IP和端口
        IPAddress[] ips = Dns.GetHostAddresses(UserInfo.roomIP);
        // roomIP may be a host name. It is resolved synchronously and the first returned address
        // is used.
        String ip = ips[0].ToString();
        int port = (int)UserInfo.roomPort;
       
        //发送连接请求
        client.Connect(ip, port);
    }

    /// <summary>
    /// 强制退出服务器大厅
    /// </summary>
    public void ForceQuit()
    {
        MSG_GRP_S_ForceExit pro = new MSG_GRP_S_ForceExit();
        client.SendPro(pro);
    }

    /// <summary>
    /// 直接断开连接
    /// </summary>
    public void BreakConnect()
    {
        // Marks the quit as forced and sends the exit message, then closes the socket, so the exit
        // message goes out before CloseConnect.
        UserInfo.isForceQuit = true;
        ForceQuit();
        client.CloseConnect();
    }

    /// <summary>
    /// 登录游戏大厅,在连接服务器成功之后返回一条信息，（MSG_GRP_RS_ConnectSuccess），在收到这条信息后则可以登录游戏
    /// </summary>
    public void LoginGame()
    {
        MSG_GR_S_RoomLogon pro = new MSG_GR_S_RoomLogon();
        pro.uNameID = UserInfo.gameID;//游戏ID
        pro.dwUserID = UserInfo.userID;//玩家ID
        pro.uRoomVer = 0;
        pro.uGameVer = 4;
        // The password is sent as the hex MD5 digest from GetMd5, not as plain text.
        pro.szMD5Pass = GetMd5(UserInfo.userPassword);
        pro.SN = UserInfo.SN;
        client.SendPro(pro);
    }

    /// <summary>
    /// 发送获取游戏状态信息,用户重新进入游戏时会用到此函数，这样可以检测到游戏进入到什么状态了
    /// </summary>
    public void GetGameStatus()
    {
        // Clearing the flag stops OnGetUserListSuccess from sending this request again. OnUserSit
        // calls this method without checking the flag.
        isGetGameStatus = false;
        MSG_GR_S_2_GetGameStatus pro = new MSG_GR_S_2_GetGameStatus();
        pro.bEnableWatch = 0;
        GameBase.Instance.client.SendPro(pro);
    }

    /// <summary>
    /// 发送获取玩家座位信息信息，当收到登录游戏大厅成功后可以马上发送获取玩家座位信息。随机分配座位
    /// </summary>
    public void GetSeatMSG()
    {
        // Clearing the flag stops OnGetUserListSuccess from requesting a seat again. SwitchDesk
        // calls this regardless of the flag.
        isGetSeatMSG = false;
        MSG_GR_S_GetSeat pro = new MSG_GR_S_GetSeat();
        client.SendPro(pro);
    }

    /// <summary>
    /// Debounced desk switch: a seat request goes out only while switchDeskFlag is set, and every
    /// call restarts a 1.5 second timer that sets it again. Example: calls at 0 s and 1 s send one
    /// request, and the flag reopens at 2.5 s unless a seat reply sets it sooner.
    /// </summary>
    public void SwitchDesk()
    {
        if (switchDeskFlag)
        {
            GetSeatMSG();
            switchDeskFlag = false;
        }
        // Cancelling first means rapid calls push the reopen time later instead of stacking
        // several timers.
        if (IsInvoking("OpenSwitchDesk"))
        {
            CancelInvoke("OpenSwitchDesk");
        }
        Invoke("OpenSwitchDesk", 1.5f);
    }
    /// <summary>
    /// 用户站起,此协议不推荐使用，使用重新选桌函数
    /// </summary>
    public void UserStand()
    {
        //发送协议
        MSG_GR_S_UserStand pro = new MSG_GR_S_UserStand();
        client.SendPro(pro);
    }

    /// <summary>
    /// 玩家同意游戏
    /// </summary>
    public void UserAgree()
    {
        MSG_GR_RS_UserAgree pro = new MSG_GR_RS_UserAgree();
        pro.bDeskNO = (byte)UserInfo.deskID;
        pro.bDeskStation = (byte)UserInfo.chairID;
        pro.bAgreeGame = 1;
        client.SendPro(pro);
    }

    #endregion


    #region 服务器返回处理

    /// <summary>
    /// 连接服务器成功返回
    /// </summary>
    /// <param name="pro"></param>
    public void OnConnectServerSuccess(MSG_GRP_RS_ConnectSuccess pro)
    {
        //登录到游戏大厅
        LoginGame();
    }

    public void OnBreakConnect(string str)
    {
        // Only records the failure; nothing here reconnects.
        isConnectError = true;
    }

    /// <summary>
    /// 游戏服务器登录成功之后马上调用
    /// </summary>
    /// <param name="pro"></param>
    public void OnLoginGameSuccess(MSG_GR_R_LogonResult pro)
    {
        // The room's uLessPoint is stored as the coin limit before listeners run, so they can read
        // it.
        UserInfo.roomCoinLimit = (int)pro.uLessPoint;
        if (loginGameSuccessEvent != null)
            loginGameSuccessEvent();
    }

    /// <summary>
    /// 处理退出房间,登录结束
    /// </summary>
    public void OnLoginFinish()
    {
    }

    /// <summary>
    /// 处理玩家登录到大厅异常
    /// </summary>
    public void OnLoginGameFail()
    {
        if (loginGameFailEvent != null)
            loginGameFailEvent("登录游戏异常,请重试"); 
    }

    /// <summary>
    /// 获取玩家列表成功后
    /// </summary>
    /// <param name="pro"></param>
    public void OnGetUserListSuccess(MSG_GR_R_UserInfo pro)
    {
        // Only users not yet in the list are added. An existing entry keeps its old data even if
        // the packet carries newer values.
        if (pro.ul.Count > 0)
        {
            foreach (UserInfoStruct s in pro.ul)
            {
                if (!userlist.ContainsKey(s.dwUserID))
                {
                    userlist.Add(s.dwUserID, s);
                }
            }
        }
        // For the three niuniu games the own entry decides. USER_PLAY_GAME or USER_CUT_GAME
        // requests game status and sets isContinueOnBreak; any other state requests a seat and
        // clears it. If the own user is missing from the list, nothing is sent.
        switch (UserInfo.gameSelected)
        {
            case Game.NiuNiu2:
                if (userlist.ContainsKey(UserInfo.userID))
                {
                    if (userlist[UserInfo.userID].bUserState == UserState.USER_PLAY_GAME ||
                        userlist[UserInfo.userID].bUserState == UserState.USER_CUT_GAME)
                    {
                        if (isGetGameStatus)
                        {
                            GetGameStatus();
                            UserInfo.isContinueOnBreak = true;
                        }
                    }
                    else
                    {
                        if (isGetSeatMSG)
                        {
                            GetSeatMSG();
                            UserInfo.isContinueOnBreak = false;
                        }
                    }
                }
                break;
            case Game.NiuNiu4:
                if (userlist.ContainsKey(UserInfo.userID))
                {
                    if (userlist[UserInfo.userID].bUserState == UserState.USER_PLAY_GAME ||
                        userlist[UserInfo.userID].bUserState == UserState.USER_CUT_GAME)
                    {
                        if (isGetGameStatus)
                        {
                            GetGameStatus();
                            UserInfo.isContinueOnBreak = true;
                        }

                    }
                    else
                    {
                        if (isGetSeatMSG)
                        {
                            //发送协议
                            GetSeatMSG();
                            UserInfo.isContinueOnBreak = false;
                        }
                    }
                }
                break;
            case Game.NiuNiuTongBi:
                if (userlist.ContainsKey(UserInfo.userID))
                {
                    // This game also accepts the raw state value 22 alongside the two named
                    // states.
                    if (userlist[UserInfo.userID].bUserState == 22 ||
                        userlist[UserInfo.userID].bUserState == UserState.USER_CUT_GAME ||
                        userlist[UserInfo.userID].bUserState == UserState.USER_PLAY_GAME)
                    {
                        if (isGetGameStatus)
                        {
                            GetGameStatus();
                            UserInfo.isContinueOnBreak = true;
                        }
                    }
                    else
                    {
                        //发送协议
                        if (isGetSeatMSG)
                        {
                            GetSeatMSG();
                            UserInfo.isContinueOnBreak = false;
                        }
                    }
                }
                break;
            case Game.FishGame:
                // The fish game skips the state check and requests a seat whenever the guard
                // allows it.
                if (isGetSeatMSG)
                {
                    GetSeatMSG();
                    UserInfo.isContinueOnBreak = false;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 座位信息获取成功后得到玩家座位的信息
    /// </summary>
    public void OnGetSeatMSGSuccess()
    {
        // Re-enables SwitchDesk as soon as the server answers, without waiting for the timer.
        switchDeskFlag = true;
    }

    /// <summary>
    /// 获取座位失败后返回
    /// </summary>
    public void OnGetSeatMSGFail(string str,bool flag)
    {
        // flag is passed through unchanged. The lobby handler sends true for the not-enough-coins
        // reply and false for the already-playing reply.
        switchDeskFlag = true;
        if (getSeatMSGFailEvent != null)
            getSeatMSGFailEvent(str,flag);
    }

    /// <summary>
    /// 处理玩家进入房间
    /// </summary>
    /// <param name="pro"></param>
    public void OnUserComeRoom(MSG_GR_R_UserCome pro)
    {
        // A user is stored only once; repeated come packets for the same ID leave the first entry.
        if (!userlist.ContainsKey(pro.userInfo.dwUserID))
        {
            userlist.Add(pro.userInfo.dwUserID, pro.userInfo);
        }
        if (pro.userInfo.bDeskNO == UserInfo.deskID)
        {
            // For the fish game, the seat at that station is marked as a robot when isVirtual is 1
            // and as human otherwise. bDeskStation indexes PlayerController.list directly.
            if (UserInfo.gameSelected == Game.FishGame)
            {
                if (pro.userInfo.isVirtual == 1)//机器人
                {
                    PlayerController.list[pro.userInfo.bDeskStation].isRobot = true;
                }
                else
                { 
                    PlayerController.list[pro.userInfo.bDeskStation].isRobot = false;
                }
            }
        }
    }

    /// <summary>
    /// 处理玩家离开游戏房间
    /// </summary>
    /// <param name="pro"></param>
    public void OnUserLeaveRoom(MSG_GR_R_UserLeft pro)
    {
        if (userlist.ContainsKey(pro.dwUserID))
        {
            userlist.Remove(pro.dwUserID);
        }
    }

    /// <summary>
    /// 处理玩家坐下
    /// </summary>
    /// <param name="pro"></param>
    public void OnUserSit(MSG_GR_R_UserSitOrStand pro)
    {
        //设置玩家状态
        if (userlist.ContainsKey(pro.dwUserID))
        {
            // Keeps the cached entry's state and seat in step with the server. Users not in the
            // list are skipped.
            userlist[pro.dwUserID].bUserState = pro.bUserState;
            userlist[pro.dwUserID].bDeskNO = pro.bDeskIndex;
            userlist[pro.dwUserID].bDeskStation = pro.bDeskStation;
        }

        // For the own user, UserInfo is updated before any event fires, so listeners see the new
        // desk and chair.
        if (pro.dwUserID == UserInfo.userID)
        {
            UserInfo.userState = pro.bUserState;
            UserInfo.deskID = pro.bDeskIndex;
            UserInfo.chairID = pro.bDeskStation;
            //要在确定座位之后再获取游戏状态
            if (UserInfo.gameSelected == Game.NiuNiu2)
            {
                // NiuNiu2 and the fish game always raise mUserSitEvent. NiuNiuTongBi raises it
                // only when not resuming a game, and NiuNiu4 raises none.
                if (mUserSitEvent != null)
                    mUserSitEvent(pro.dwUserID);
            }
            if (UserInfo.gameSelected == Game.NiuNiuTongBi)
            {
                if (mUserSitEvent != null && !UserInfo.isContinueOnBreak)
                    mUserSitEvent(pro.dwUserID);
            }
            if (UserInfo.gameSelected == Game.FishGame)
            {
                if (mUserSitEvent != null)
                    mUserSitEvent(pro.dwUserID);
            }
            // When resuming, the status was already requested by the user-list handler, so here it
            // is only requested for a fresh seat.
            if (!UserInfo.isContinueOnBreak)
                GetGameStatus();
            
        }
        
        // Other players raise otherUserSitEvent only when they sit at the own desk.
        if (pro.bDeskIndex == UserInfo.deskID && pro.dwUserID != UserInfo.userID)
        {
            if (otherUserSitEvent != null)
                otherUserSitEvent(pro.dwUserID);
        }
    }

    /// <summary>
    /// 处理玩家站起
    /// </summary>
    /// <param name="pro"></param>
    public void OnUserStand(MSG_GR_R_UserSitOrStand pro)
    {
        // The own stand event fires before deskID and chairID are overwritten, so listeners still
        // see the old seat. Afterwards both are set to 111.
        if (pro.dwUserID == UserInfo.userID)
        {
            //自己站起事件
            if (mUserStandEvent != null)
                mUserStandEvent(pro.bDeskStation);
            UserInfo.userState = pro.bUserState;
            UserInfo.deskID = 111;
            UserInfo.chairID = 111;
        }
        // Another player's stand is reported only when bDeskIndex matches the own desk.
        if (pro.bDeskIndex == UserInfo.deskID && pro.dwUserID != UserInfo.userID)
        {
            //别人站起事件
            if (otherUserStandEvent != null)
                otherUserStandEvent(pro.bDeskStation);
        }
        if (userlist.ContainsKey(pro.dwUserID))
        {
            userlist[pro.dwUserID].bUserState = pro.bUserState;
            // The cached entry gets the same 111 desk and station values that UserInfo receives
            // for the own user.
            userlist[pro.dwUserID].bDeskNO = 111;
            userlist[pro.dwUserID].bDeskStation = 111;
        }
    }
    /// <summary>
    /// 玩家端同意游戏
    /// </summary>
    /// <param name="pro"></param>
    public void OnUserAgree(MSG_GR_RS_UserAgree pro)
    {
        // Every cached user at the packet's desk and station is marked USER_ARGEE, matched by seat
        // rather than by user ID.
        foreach (UserInfoStruct s in userlist.Values)
        {
            if (s.bDeskNO == pro.bDeskNO && s.bDeskStation == pro.bDeskStation)
            {
                userlist[s.dwUserID].bUserState = UserState.USER_ARGEE;
            }
        }

        // The own seat raises userAgreeEvent with chairID and copies bAgreeGame into userState.
        // Any other station at the same desk raises otherUserAgreeEvent.
        if (pro.bDeskNO == UserInfo.deskID && pro.bDeskStation == UserInfo.chairID)
        {
            if (userAgreeEvent != null)
                userAgreeEvent((int)UserInfo.chairID);
            UserInfo.userState = pro.bAgreeGame;
        }
        if (pro.bDeskNO == UserInfo.deskID && pro.bDeskStation != UserInfo.chairID)
        {
            if (otherUserAgreeEvent != null)
                otherUserAgreeEvent(pro.bDeskStation);
        }
    }

    /// <summary>
    /// 处理用户取款
    /// </summary>
    /// <param name="pro"></param>
    public void OnSafeBoxGetCoin(MSG_GR_R_SafeBoxGetOrSave pro)
    {
        if (userlist.ContainsKey(pro.dwUserID))
        {
            // A withdrawal adds i64CheckOut to the cached money. Users not in the list are
            // ignored.
            userlist[pro.dwUserID].i64Money += pro.i64CheckOut;
        }
    }
    
    /// <summary>
    /// 处理用户存款
    /// </summary>
    /// <param name="pro"></param>
    public void OnSafeBoxSaveCoin(MSG_GR_R_SafeBoxGetOrSave pro)
    {
        if (userlist.ContainsKey(pro.dwUserID))
        {
            // A deposit subtracts the same field.
            userlist[pro.dwUserID].i64Money -= pro.i64CheckOut;
        }
    }

    #endregion

    //开始换桌进程
    void OpenSwitchDesk()
    {
        // Timer target for the 1.5 second delay in SwitchDesk. It is invoked by name, so renaming
        // it breaks the strings there.
        switchDeskFlag = true;
    }

    /// <summary>
    /// 获取字符串的MD5值
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public string GetMd5(string s)
    {
        // Hashes the UTF-8 bytes and writes each of the 16 digest bytes as two lowercase hex
        // digits, giving 32 characters. For example, byte 10 becomes "0a".
        MD5 mD5 =  MD5.Create();
        byte[] bytes = mD5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s));
        string result = string.Empty;
        foreach (byte b in bytes)
        {
            result += b.ToString("x2");
        }
        return result;
    }

    /// <summary>
    /// 调试打印
    /// </summary>
    /// <param name="str"></param>
    public void DebugStr(string str)
    {
        Debug.Log(str);
    }

}
