/*
 * Keeps one scene-persistent lobby object that owns the socket connection and bridges UI code to
 * the server. Request methods fill protocol structs and send them through ClientSocket. The On...
 * methods take server replies, update the static UserInfo state and raise C# events for UI
 * listeners. ConnectToServer must run first: it registers a GameHallLogic handler on the socket's
 * netManager and turns on the per-frame polling in Update. New passwords wait in private fields
 * between a request and its reply, and a flag tells requested disconnects apart from unexpected
 * ones.
 */
using UnityEngine;
using cyteLix.Net.protcol;
using cyteLix.Net;
using System.Security.Cryptography;
using System.Text;
using System;
using DG.Tweening;

public class GameHall : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so Instance returns the most recently awakened GameHall and is null before any
	/// Awake has run.
	/// </summary>
	private static GameHall _instance;
	public static GameHall Instance
	{ 
		get{ return _instance; } 
	}

	//大厅上部分刷新金币
	public delegate void getGameCoinDelegate (int coinCount);
	/// <summary>
	/// A plain delegate field rather than an event, so outside code can assign or invoke it
	/// directly; OnGetGameCoinSuccess calls it with the coin count for the current game.
	/// </summary>
	public getGameCoinDelegate getGameCoinEvent;
	//连接服务器成功事件
	public delegate void connectSuccessDelegate ();

	public event connectSuccessDelegate connectSuccessEvent;
	//登陆成功事件
	public delegate void LoginSuccessDelegate ();

	public event LoginSuccessDelegate OnLoginSuccessEvent;
	//登陆失败事件
	public delegate void LoginFailDelegate (string str);

	public event LoginFailDelegate OnLoginFailEvent;
	//未在当前手机登陆事件
	public event LoginFailDelegate OnLoginUnlocalEvent;
	//被锁定
	public event LoginFailDelegate OnLoginLockEvent;
	//被锁定时的验证码
	public event LoginFailDelegate loginLockMobileCodeEvent;

	//锁定设备回复事件
	public delegate void getLockDeviceDelegate ();

	public event getLockDeviceDelegate getLockDeviceEvent;
	//注册成功事件
	public delegate void registerSuccessDelegate ();

	public event registerSuccessDelegate registerSuccessEvent;
	//注册失败事件
	public delegate void registerFailDelegate (string str);

	public event registerFailDelegate registerFailEvent;
	//获取开关结果事件
	public delegate void getSwitchOrderDelegate ();

	public event getSwitchOrderDelegate getSwitchOrderEvent;
	//获取版本回复事件
	public delegate void getVersionDelegate (bool isUpdate);

	public event getVersionDelegate getVersionEvent;
	//修改密码回复事件
	public delegate void ChangeUserPasswordDelegate (string str);

	public event ChangeUserPasswordDelegate changeUserPasswordSuccessEvent;
	public event ChangeUserPasswordDelegate changeUserPasswordFailEvent;

	public delegate void openSafeBoxDelegate ();

	public event openSafeBoxDelegate openSafeBoxEvent;
	//修改保险柜密码回复事件
	public delegate void ChangeSafeBoxPasswordDelegate (string str);

	public event ChangeSafeBoxPasswordDelegate changeSafeBoxPasswordSuccessEvent;
	public event ChangeSafeBoxPasswordDelegate changeSafeBoxPasswordFailEvent;

	public Action<string> onUpdateSystemMsg;

	//获取房间列表回复事件
	public delegate void delegateHandler (MSG_GP_R_RoomListInfo pro);

	public event delegateHandler getRoomListEvent;
	//根据玩家ID获取玩家昵称
	public delegate void getUserNameByIdDelegate (string str);

	public event getUserNameByIdDelegate GetUserNameByIdSuccessEvent;
	public event getUserNameByIdDelegate GetUserNameByIdFailEvent;
	//从保险柜获取金币回复事件
	public delegate void getCoinFromSafeBoxSuccessDelegate ();

	public event getCoinFromSafeBoxSuccessDelegate getCoinFromSafeBoxSuccessEvent;
	public delegate void getCoinFromSafeBoxFailDelegate (string str);

	public event getCoinFromSafeBoxFailDelegate getCoinFromSafeBoxFailEvent;
	//存储金币到保险柜回复事件
	public delegate void saveCoinToSafeBoxSuccessDelegate ();

	public event saveCoinToSafeBoxSuccessDelegate saveCoinToSafeBoxSuccessEvent;
	public delegate void saveCoinToSafeBoxFailDelegate (string str);

	public event saveCoinToSafeBoxFailDelegate saveCoinToSafeBoxFailEvent;
	//赠送金币回复事件
	public delegate void sendCoinSuccessDelegate ();

	public event sendCoinSuccessDelegate sendCoinSuccessEvent;
	public delegate void sendCoinFailDelegate (string str);

	public event sendCoinFailDelegate sendCoinFailEvent;
	//接受用户赠送的金币回复事件
	public delegate void receiveUserCoinDelegate (string userName, long totalCount, long actualCount);

	public event receiveUserCoinDelegate receiveUserCoinEvent;
	/// <summary>
	/// Created once in Awake and reused across reconnects; every request method sends through it.
	/// </summary>
	private ClientSocket client;
	private GameHallLogic ghl;
	/// <summary>
	/// Holds the plaintext new login password from ChangePassword until OnChangePasswordSuccess
	/// copies it into UserInfo; a second request before the reply overwrites it.
	/// </summary>
	private string newPassword;
	private string newSafeBoxPassword;
	/// <summary>
	/// Stays false until ConnectToServer, so Update does not poll the network manager before a
	/// connection is attempted.
	/// </summary>
	private bool isStartReceiveData;
	/// <summary>
	/// Set by OnBreakConnected when the link drops without BreakConnect having been called; nothing
	/// in this class clears it.
	/// </summary>
	public bool isConnectError;
	/// <summary>
	/// Marks a disconnect this client asked for, so OnBreakConnected does not report it as an
	/// error.
	/// </summary>
	private bool isInitiativeBreakConnect;

	void Awake ()
	{
		// Any GameHall that awakes later replaces this reference.
		_instance = this;
		client = new ClientSocket ();
		// Keeps the object and its socket alive across scene loads.
		GameObject.DontDestroyOnLoad (gameObject);
		Application.targetFrameRate = 60;
	}

	
	void Start ()
	{
		Umeng.Analytics.StartWithAppKeyAndChannelId ("YOUR_UMENG_APP_KEY", UserInfo.APPSource);
		// Subscribed in Start, after the client was created in Awake, so every disconnect reported
		// by the socket reaches OnBreakConnected.
		client.DisconnectEvent += OnBreakConnected;
	}
	
	void Update ()
	{
		
		if (isStartReceiveData) {
			// Presumably drains queued network messages on the main thread, which leads to the
			// On... reply methods; without this call replies would never be handled.
			client.netManager.OnUpdate ();
		}
	}


	public void ConnectToServer (string url, int port)
	{
		isStartReceiveData = true;
		isInitiativeBreakConnect = false;
		// Each call builds a new GameHallLogic and adds it as another handler on the same
		// netManager.
		ghl = new GameHallLogic (client);
		client.netManager.AddHandler (ghl);
		try{
			// Resolves the host name and connects to the first returned address; a resolve or
			// connect exception is only logged, and isStartReceiveData stays true.
			var addressList = System.Net.Dns.GetHostAddresses (url);
			var address = addressList [0].ToString ();
			client.Connect (address, port);

		}catch(Exception e){
			Debug.LogError ("无网络连接 ： " + e.ToString ());
		}
	}
	
	public void BreakConnect ()
	{
		UserInfo.isConnect = false;
		// Set before closing so the disconnect callback sees a requested close and leaves
		// isConnectError untouched.
		isInitiativeBreakConnect = true;
		client.CloseConnect ();
	}
	
	public void Login (string userName, string password, string mobileCode)
	{
		MSG_GP_S_LogonByNameStruct pro = new MSG_GP_S_LogonByNameStruct ();
		pro.uRoomVer = 999;
		// A fresh 120-character token is made on each login attempt and kept in UserInfo.SN as
		// well as being sent.
		UserInfo.SN = GetRndToken ();
		pro.TML_SN = UserInfo.SN;
		pro.szName = userName;
		// Only the lowercase hex MD5 of the password goes into the struct, never the plain text.
		pro.szMD5Pass = GetMd5 (password);
		// Falls back to a fixed machine code string when no device identifier is available.
		if (SystemInfo.deviceUniqueIdentifier != null) {
			pro.szMathineCode = SystemInfo.deviceUniqueIdentifier;
		} else {
			pro.szMathineCode = "machine1122334455";
		}
		pro.szCPUID = string.Empty;
		pro.szHardID = string.Empty;
		pro.szIDcardNo = string.Empty;
		pro.szMobileVCode = mobileCode;
		pro.gsqPs = 5471;
		pro.iUserID = -1;
		client.SendPro (pro);
	}

	/// <summary>
	/// flag true sends command type 1 and false sends 0; both branches fill the same machine code
	/// and mobile fields.
	/// </summary>
	public void LockPhone (bool flag)
	{
		MSG_GP_S_LockPhone pro = new MSG_GP_S_LockPhone ();
		if (flag) {
			pro.dwUserID = (uint)UserInfo.userID;
			pro.dwCommanType = 1;
			if (SystemInfo.deviceUniqueIdentifier != null) {
				char[] temp = SystemInfo.deviceUniqueIdentifier.ToCharArray ();
				for (int i = 0; i < temp.Length; i++) {
					// Characters are copied as single bytes only when the whole string fits the
					// buffer; a longer identifier leaves szMathineCode as it was.
					if (temp.Length <= pro.szMathineCode.Length) {
						pro.szMathineCode [i] = (byte)temp [i];
					}
				}
			} else {
				string p = "machine1122334455";
				char[] temp2 = p.ToCharArray ();
				for (int i = 0; i < temp2.Length; i++) {
					if (temp2.Length <= pro.szMathineCode.Length) {
						pro.szMathineCode [i] = (byte)temp2 [i];
					}
				}
			}

			string str = "phoneUser";
			char[] temp_2 = str.ToCharArray ();
			for (int i = 0; i < temp_2.Length; i++) {
				// Same rule for the mobile field: the fixed string is written only if it fits
				// entirely.
				if (temp_2.Length <= pro.szMobileNo.Length) {
					pro.szMobileNo [i] = (byte)temp_2 [i];
				}
			}
		} else {
			pro.dwUserID = (uint)UserInfo.userID;
			pro.dwCommanType = 0;
			if (SystemInfo.deviceUniqueIdentifier != null) {
				char[] temp = SystemInfo.deviceUniqueIdentifier.ToCharArray ();
				for (int i = 0; i < temp.Length; i++) {
					if (temp.Length <= pro.szMathineCode.Length) {
						pro.szMathineCode [i] = (byte)temp [i];
					}
				}
			} else {
				string p = "machine1122334455";
				char[] temp2 = p.ToCharArray ();
				for (int i = 0; i < temp2.Length; i++) {
					if (temp2.Length <= pro.szMathineCode.Length) {
						pro.szMathineCode [i] = (byte)temp2 [i];
					}
				}
			}
			
			string str = "phoneUser";
			char[] temp_2 = str.ToCharArray ();
			for (int i = 0; i < temp_2.Length; i++) {
				if (temp_2.Length <= pro.szMobileNo.Length) {
					pro.szMobileNo [i] = (byte)temp_2 [i];
				}
			}
		}
		client.SendPro (pro);
	}
	
	public void GetMobileCode ()
	{
		MSG_GP_S_GetMobileCode pro = new MSG_GP_S_GetMobileCode ();
		pro.szName = UserInfo.userName;
		pro.szMobileNo = string.Empty;
		pro.szVCode = string.Empty;
		pro.nType = 0;
		client.SendPro (pro);
		Debug.LogError ("获取验证码 ： " + UserInfo.userName);
	}
	
	public void Register (string Account, string userName, string password, string phoneNum)
	{
		Debug.LogError ("注册新用户");
		MSG_GP_RS_MobileRegister pro = new MSG_GP_RS_MobileRegister ();
		pro.szName = Account;
		pro.szNickName = userName;
		pro.szMD5Pass = GetMd5 (password);
		pro.szPhoneNum = phoneNum;
		// Uses the same device identifier or fallback string as Login.
		if (SystemInfo.deviceUniqueIdentifier != null) {
			pro.szPhoneCode = SystemInfo.deviceUniqueIdentifier;
		} else {
			pro.szPhoneCode = "machine1122334455";
		}
		client.SendPro (pro);
		Debug.LogError ("注册新用户操作！");
	}

	public void GetVersion ()
	{
		MSG_GP_S_GetVersion pro = new MSG_GP_S_GetVersion ();
		pro.iType = UserInfo.systemCode;
		client.SendPro (pro);
	}

	public void GetGamePower ()
	{
		MSG_GP_S_Mobile_Get_VER pro = new MSG_GP_S_Mobile_Get_VER ();
		pro.iType = UserInfo.systemCode;
		client.SendPro (pro);
	}
	
	public void ChangePassword (string oldPassword, string _newPassword)
	{
		MSG_GP_S_ChangePassword pro = new MSG_GP_S_ChangePassword ();
		pro.dwUserID = UserInfo.userID;
		pro.szHardID = string.Empty;
		pro.szMD5OldPass = GetMd5 (oldPassword);
		pro.szMD5NewPass = GetMd5 (_newPassword);
		// The plain new password is kept until the success reply, so the stored password changes
		// only once the server accepts it.
		newPassword = _newPassword;
		client.SendPro (pro);
	}
	
	public void ChangeSafeBoxPassword (string oldPassword, string _newPassword)
	{
		MSG_GP_S_ChangeSafeBoxPassword pro = new MSG_GP_S_ChangeSafeBoxPassword ();
		pro.dwUserID = UserInfo.userID;
		pro.szMD5OldPass = GetMd5 (oldPassword);
		pro.szMD5NewPass = GetMd5 (_newPassword);
		// Like ChangePassword, UserInfo.safeBoxPassword changes only in
		// OnChangeSafeBoxPasswordSuccess.
		newSafeBoxPassword = _newPassword;
		client.SendPro (pro);
	}
	
	public void GetGameList ()
	{
		MSG_GP_S_GetGameList pro = new MSG_GP_S_GetGameList ();
		client.SendPro (pro);
	}
	
	public void GetRoomList (uint kindID, uint nameID)
	{
		MSG_GP_S_GetRoomStruct pro = new MSG_GP_S_GetRoomStruct ();
		pro.uKindID = kindID;
		pro.uNameID = nameID;
		client.SendPro (pro);
	}
	
	//获取当前玩家某个游戏的金币
	public void GetGameCoin ()
	{
		MSG_GP_S_GetGameCoin pro = new MSG_GP_S_GetGameCoin ();
		client.SendPro (pro);
	}
	
	public void GetNameByID (int id)
	{
		MSG_GP_RS_GetNameByID pro = new MSG_GP_RS_GetNameByID ();
		pro.user_id = id;
		pro.nickname = string.Empty;
		pro.nType = 0;
		pro.nUseful = 11;
		pro.ISCanBack = 0;
		client.SendPro (pro);
	}
	
	public void OpenSafeBox ()
	{
		MSG_GP_RS_OpenSafeBox pro = new MSG_GP_RS_OpenSafeBox ();
		client.SendPro (pro);
	}

	public void SaveMoney (int coinCount)
	{
		MSG_GP_RS_BankGetOrSave pro = new MSG_GP_RS_BankGetOrSave ();
		// SaveMoney sends operate_type 2 and GetMoney sends 1; the success handlers move coins in
		// opposite directions.
		pro.operate_type = 2;
		pro.user_id = UserInfo.userID;
		pro.game_id = (int)UserInfo.gameID;
		// Uses the stored safe box password, so it depends on UserInfo.safeBoxPassword being set
		// beforehand, while GetMoney takes the password as an argument.
		pro.szMD5Pass = GetMd5 (UserInfo.safeBoxPassword);
		pro.money = coinCount;
		client.SendPro (pro);
	}

	public void GetMoney (int coinCount, string password)
	{
		MSG_GP_RS_BankGetOrSave pro = new MSG_GP_RS_BankGetOrSave ();
		pro.operate_type = 1;
		pro.user_id = UserInfo.userID;
		Debug.Log(UserInfo.userID + "    " + UserInfo.userID);
		pro.game_id = (int)UserInfo.gameID;
		pro.szMD5Pass = GetMd5 (password);
		pro.money = coinCount;
		client.SendPro (pro);
	}

	public void SendMoney (int id, int coinCount, string password)
	{
		MSG_GP_RS_SendOrGetMoney pro = new MSG_GP_RS_SendOrGetMoney ();
		pro.UserID = UserInfo.userID;
		pro.destUserID = id;
		pro.i64Money = coinCount;
		pro.szMD5Pass = GetMd5 (password);
		pro.bUseDestID = 1;
		pro.szNickName = UserInfo.userName;
		pro.szDestNickName = string.Empty;
		client.SendPro (pro);
	}
	
	//网络消息处理
	public void OnConnectToServerSuccess (MSG_GRP_RS_ConnectSuccess pro)
	{
		UserInfo.isConnect = true;
		if (connectSuccessEvent != null) {
			connectSuccessEvent.Invoke ();
		}
	}
	
	public void OnBreakConnected (string str)
	{
		UserInfo.isConnect = false;
		// Only an unexpected drop raises isConnectError; the flag is then reset so the next drop
		// is judged fresh.
		if (!isInitiativeBreakConnect) {
			isConnectError = true;
		}
		isInitiativeBreakConnect = false;
	}
	
	public void OnLoginSuccess (MSG_GP_R_LogonResult pro)
	{
		UserInfo.userID = pro.dwUserID;
		UserInfo.userAccount = pro.szName;
		UserInfo.userName = pro.nickName;
		
		UserInfo.userPhotoID = pro.bLogoID;
		UserInfo.userSex = pro.bBoy;
		UserInfo.userPhoneNum = pro.szMobileNo;
		UserInfo.userCoinInGame = pro.i64Money;
		UserInfo.userCoinInSafeBox = pro.i64Bank;
		// Any isLock value other than 1 counts as unlocked.
		if (pro.isLock == 1) {
			UserInfo.isPhoneLock = true;
		} else {
			UserInfo.isPhoneLock = false;
		}
		// Listeners run with UserInfo already filled, and the version, game power and game list
		// requests are sent after them.
		if (OnLoginSuccessEvent != null) {
			OnLoginSuccessEvent.Invoke ();
		}
		GetVersion ();
		GetGamePower ();
		GetGameList ();
	}
	
	public void OnLoginFail (string failReason)
	{
		if (OnLoginFailEvent != null) {
			OnLoginFailEvent.Invoke (failReason);
		}
	}

	public void OnLoginUnLocal (string msg)
	{
		if (OnLoginUnlocalEvent != null) {
			OnLoginUnlocalEvent.Invoke (msg);
		}
	}
	
	public void OnLoginLock (string msg)
	{
		if (OnLoginLockEvent != null) {
			OnLoginLockEvent.Invoke (msg);
		}
	}
	
	public void OnLoginLockMobileCode (string msg)
	{
		
		if (loginLockMobileCodeEvent != null) {
			loginLockMobileCodeEvent.Invoke (msg);
		}
	}

	public void OnGetLockDevice (MSG_GP_R_LockPhone pro)
	{
		// For type 0, result 17 clears the lock flag and any other result sets it; for type 1,
		// result 15 sets it and any other clears it; other command types leave it unchanged but
		// still raise the event.
		if (pro.dwCommanType == 0) {
			//未锁定
			if (pro.dwCommanResult == 17) {
				UserInfo.isPhoneLock = false;
			} else {
				UserInfo.isPhoneLock = true;
			}
		} else if (pro.dwCommanType == 1) {
			//锁定
			if (pro.dwCommanResult == 15) {
				UserInfo.isPhoneLock = true;
			} else {
				UserInfo.isPhoneLock = false;
			}
			
		}
		if (getLockDeviceEvent != null) {
			getLockDeviceEvent.Invoke ();
		}
	}
	
	public void OnRegisterSuccess (MSG_GP_RS_MobileRegister pro)
	{
		UserInfo.userID = pro.iUserID;
		UserInfo.userAccount = pro.szName;
		UserInfo.userName = pro.szNickName;
		UserInfo.userPhoneNum = pro.szPhoneNum;
		if (registerSuccessEvent != null) {
			registerSuccessEvent.Invoke ();
		}
	}
	
	public void OnRegisterFail (string str)
	{
		if (registerFailEvent != null) {
			registerFailEvent.Invoke (str);
		}
	}

	public void OnGetSwitchOrder (MSG_GP_R_GameSwitch pro)
	{
		// Copies exactly the first 100 flags, so both arrays need at least 100 entries.
		for (int i = 0; i < 100; i++) {
			UserInfo.switchFlag [i] = pro.switchFlag [i];
		}
		if (getSwitchOrderEvent != null) {
			getSwitchOrderEvent.Invoke ();
		}
	}

	public void OnGetVersionSuccess (MSG_GP_R_GetVersion pro)
	{
		UserInfo.newVersion = pro.szMobileVer;
		// Versions are dot-separated integers; the comparison reads the first three parts of both
		// strings.
		string[] newVerSplit = UserInfo.newVersion.Split ('.');
		string[] currentVerSplit = UserInfo.gameVersion.Split ('.');
		
		string os = string.Empty;
		if (pro.iType == 1) {
			os = "IOS ::  ";
		} else if (pro.iType == 2) {
			os = "Android ::  ";
		}
		Debug.LogError (os + "新版本：" + UserInfo.newVersion + "   当前版本：" + UserInfo.gameVersion);
		// A second part of exactly "0000" skips the comparison and raises no event.
		if ((string.Equals (newVerSplit [1], "0000"))) {
			Debug.LogError ("跳过此字段");
			return;
		}
		
		// A higher major, or the same major with a higher minor, raises the event with true.
		// Example: current 1.2.3 and new 1.3.0 gives true. New 1.2.5 falls to the branch below and
		// gives false, and new 1.2.3 or lower raises nothing.
		if (int.Parse (newVerSplit [0]) > int.Parse (currentVerSplit [0]) || (int.Parse (newVerSplit [1]) > int.Parse (currentVerSplit [1]) && int.Parse (newVerSplit [0]) == int.Parse (currentVerSplit [0]))) {
			
			if (getVersionEvent != null) {
				
				getVersionEvent.Invoke (true);
			}
			
		} else if (int.Parse (newVerSplit [2]) > int.Parse (currentVerSplit [2]) && int.Parse (newVerSplit [0]) == int.Parse (currentVerSplit [0]) && int.Parse (newVerSplit [1]) == int.Parse (currentVerSplit [1])) {
			
			if (getVersionEvent != null) {
				
				getVersionEvent.Invoke (false);
			}
			
		}
	}

	public void OnGetVersionFail ()
	{
		
	}

	public void OnGetGamePower (MSG_GP_R_Mobile_Get_VER pro)
	{
		
	}
	
	public void OnChangePasswordSuccess (string str)
	{
		// Copies the pending password into UserInfo and saves it to PlayerPrefs under
		// "userPassword", so the next launch starts with the new value.
		UserInfo.userPassword = newPassword;
		PlayerPrefs.SetString ("userPassword", UserInfo.userPassword);
		if (changeUserPasswordSuccessEvent != null) {
			changeUserPasswordSuccessEvent.Invoke (str);
		}
	}
	
	public void OnChangePasswordFail (string str)
	{
		if (changeUserPasswordFailEvent != null) {
			changeUserPasswordFailEvent.Invoke (str);
		}
	}
	
	public void OnOpenSafeBox (MSG_GP_RS_OpenSafeBox pro)
	{
		UserInfo.userCoinInSafeBox = pro.i64Bank;
		if (openSafeBoxEvent != null) {
			openSafeBoxEvent.Invoke ();
		}
	}
	
	public void OnChangeSafeBoxPasswordSuccess (string str)
	{
		UserInfo.safeBoxPassword = newSafeBoxPassword;
		if (changeSafeBoxPasswordSuccessEvent != null) {
			changeSafeBoxPasswordSuccessEvent.Invoke (str);
		}
	}
	
	public void OnChangeSafeBoxPasswordFail (string str)
	{
		if (changeSafeBoxPasswordFailEvent != null) {
			changeSafeBoxPasswordFailEvent.Invoke (str);
		}
	}
	//获取游戏种类回复
	public void OnGetGameKindList (MSG_GP_R_GameKindInfo pro)
	{
		

	}
	
	public void OnGetGameNameList (MSG_GP_R_GameNameInfo pro)
	{
		
	}
	
	public void OnGetRoomList (MSG_GP_R_RoomListInfo pro)
	{
		if (getRoomListEvent != null) {
			getRoomListEvent.Invoke (pro);
		}
	}
	
	public void OnGetUserList (string str)
	{
		
	}
	
	public void OnGetUserNameById (MSG_GP_RS_GetNameByID pro)
	{
		// A returned user_id of 0 counts as an unknown user and goes to the fail event with a
		// fixed message.
		if (pro.user_id != 0) {
			string str = pro.nickname;
			if (GetUserNameByIdSuccessEvent != null) {
				GetUserNameByIdSuccessEvent (str);
			}
		} else {
			string str = "用户ID不存在";
			if (GetUserNameByIdFailEvent != null) {
				GetUserNameByIdFailEvent (str);
			}
		}
	}
	
	public void OnGetGameCoinSuccess (MSG_GP_R_GetGameCoin pro)
	{
		// Stores the amount in the UserInfo field for one of four known game ids; any other id
		// stores nothing.
		switch (pro.game_id) {
			
			case 10900200:
			UserInfo.userCoinInLiangRenNiuNiu = pro.money;
					
			break;
			
			case 10900400:
			UserInfo.userCoinInSiRenNiuNiu = pro.money;
					
			break;
			
			case 10900600:
			UserInfo.userCoinInTongBiNiuNiu = pro.money;
					
			break;
			
			case 70601800:
			UserInfo.userCoinFishGame = pro.money;
					
			break;
			
		}
		// The UI event fires only for the game currently in UserInfo.gameID, with money cast to
		// int.
		if (pro.game_id == UserInfo.gameID) {
			if (getGameCoinEvent != null) {
				getGameCoinEvent ((int)pro.money);
			}
		}
	}
	
	public void OnGetGameCoinFail ()
	{
		
	}
	
	public void OnGetCoinSuccess (MSG_GP_RS_BankGetOrSave pro)
	{
		// Updates the balances locally and also asks the server for the current game coin.
		// Example: safe box 1000, withdraw 200 for game 10900200 gives safe box 800 and that game
		// field plus 200; an unknown game id changes only the safe box.
		UserInfo.userCoinInSafeBox -= pro.money;
		GetGameCoin ();
		
		
		switch (pro.game_id) {
			
			case 10900200:
			UserInfo.userCoinInLiangRenNiuNiu += pro.money;
					
			break;
			
			case 10900400:
			UserInfo.userCoinInSiRenNiuNiu += pro.money;
					
			break;
			
			case 10900600:
			UserInfo.userCoinInTongBiNiuNiu += pro.money;
					
			break;
			
			case 70601800:
			UserInfo.userCoinFishGame += pro.money;
					
			break;
			
		}
		if (getCoinFromSafeBoxSuccessEvent != null) {
			getCoinFromSafeBoxSuccessEvent.Invoke ();
		}
	}
	
	public void OnGetCoinFail (string str)
	{
		if (getCoinFromSafeBoxFailEvent != null) {
			getCoinFromSafeBoxFailEvent.Invoke (str);
		}
	}
	
	public void OnSaveCoinSuccess (MSG_GP_RS_BankGetOrSave pro)
	{
		// The reverse of OnGetCoinSuccess: the safe box gains pro.money and the matching game
		// field loses it, then a fresh game coin request is sent.
		UserInfo.userCoinInSafeBox += pro.money;
		GetGameCoin ();
		switch (pro.game_id) {
			
			case 10900200:
			UserInfo.userCoinInLiangRenNiuNiu -= pro.money;
					
			break;
			
			case 10900400:
			UserInfo.userCoinInSiRenNiuNiu -= pro.money;
					
			break;
			
			case 10900600:
			UserInfo.userCoinInTongBiNiuNiu -= pro.money;
					
			break;
			
			case 70601800:
			UserInfo.userCoinFishGame -= pro.money;
					
			break;
			
		}
		if (saveCoinToSafeBoxSuccessEvent != null) {
			saveCoinToSafeBoxSuccessEvent.Invoke ();
		}
	}
	
	public void OnSaveCoinFail (string str)
	{
		if (saveCoinToSafeBoxFailEvent != null) {
			saveCoinToSafeBoxFailEvent.Invoke (str);
		}
	}
	
	public void OnSendCoinSuccess (MSG_GP_RS_SendOrGetMoney pro)
	{
		// The sent amount is taken from the safe box balance and not from in-game coins.
		UserInfo.userCoinInSafeBox -= pro.i64Money;
		if (sendCoinSuccessEvent != null) {
			sendCoinSuccessEvent.Invoke ();
		}
	}
	
	public void OnSendCoinFail (string str)
	{
		if (sendCoinFailEvent != null) {
			sendCoinFailEvent.Invoke (str);
		}
	}
	
	public void OnReceiveUserCoinSuccess (MSG_GP_RS_SendOrGetMoney pro)
	{
		if (receiveUserCoinEvent != null) {
			// Passes both i64Money and i64ActualTransfer so listeners can show each amount.
			receiveUserCoinEvent (pro.szNickName, pro.i64Money, pro.i64ActualTransfer);
		}
	}

	public void OnPaySuccess (string str)
	{
		// Reports the payment values already stored in UserInfo; the str argument is not used.
		Umeng.GA.Pay (UserInfo.payCash, UserInfo.paySource, UserInfo.payCoin);
	}

	public void UpdateSystemMsg (MSG_GP_R_SystemMsg systemMsg)
	{
		Debug.Log ("获取系统公告");
		if (onUpdateSystemMsg != null) {
			onUpdateSystemMsg (systemMsg.msg);
		}
	}
	
	//工具
	public string GetMd5 (string s)
	{
		MD5 md5 = MD5.Create ();

		// Hashes the UTF-8 bytes and writes each of the 16 digest bytes as two lowercase hex
		// digits, giving 32 characters; for example byte 0x0A becomes "0a".
		byte[] b = md5.ComputeHash (Encoding.UTF8.GetBytes (s));
		string result = string.Empty;
		foreach (var item in b) {
			result += item.ToString ("x2");
		}
		return result;
	}
	
	public string GetRndToken ()
	{
		string str = "0123456789qwertyuiopasdfghjklzxcvbnmQWERTYUIOPASDFGHJKLZXCVBNM";
		string _result = string.Empty;
		using (RandomNumberGenerator ran = RandomNumberGenerator.Create ()) {
			byte[] buffer = new byte[4];
			// Builds 120 characters, each chosen by reading 4 random bytes as a uint and taking it
			// modulo 62. Example: 125 % 62 = 1 picks the second character of str.
			for (int i = 0; i < 120; i++) {
				ran.GetBytes (buffer);
				int n = (int)(BitConverter.ToUInt32 (buffer, 0) % 62);
				_result += str [n];
				
			}
		}
		return _result;
	}


}
