/*
 * Holds process-wide static values that any code can reach without an instance. These cover the
 * connection target, version, account details, per-game coin totals, settings flags, and the
 * current desk, chair and user state. The game classes write into it during play: hogging sets
 * isInGameState, game end clears it, and each money refresh adds to the matching per-game coin
 * field. Every value here is only a starting value until other code assigns it.
 */
using UnityEngine;

/// <summary>
/// 掌上布局大厅用到的一些全局信息
/// </summary>
public class UserInfo
{
    #region 网络设置接口

    public static string URL = "mb.game-server.example";	//  服务器ip 地址
    public static int Port = 9001;	// 端口
    public static string netChar = "m";

    public const int GAME_POWER_VER = 7;	// 玩家等级

    public static int systemCode = 2; //系统类型  Android=1 Ios=2 Wp=3 Web=4
    
    public static string APPSource = "官网";	//游戏渠道

    #endregion

    public static string gameVersion = "1.6.0";	// 版本信息

    public static string newVersion = string.Empty;

    //用户信息
    public static int userID = 12345;			// 用户ID
    public static string userAccount = "qwe123";	// 用户账户
    public static string userName = "xxxxxxxx";      // 用户名称
    public static uint userPhotoID;  // 头像
    public static int userSex = 0;        // 用户性别
    public static string userPassword = string.Empty; // 用户密码
    public static string safeBoxPassword = string.Empty; // 保险柜支付密码
    public static string userPhoneNum = "10000000000";  // 电话号码

    //用户资产信息
    public static long userCoinInGame;					// 游戏钻石
    public static long userCoinInSafeBox = 5500000;					// 游戏保险柜钻石

    public static long userCoinInLiangRenNiuNiu = 0;		// 两人牛牛钱币
    public static long userCoinInSiRenNiuNiu = 0;			// 四人牛牛钱币
    public static long userCoinInTongBiNiuNiu = 0;		// 通比牛牛钱币
    public static long userCoinFishGame = 0;			// 打鱼钱币
    public static long userCoinInBaiRenNiuNiu = 0;		// 百人牛牛钱币

    //系统公告
    public static string systemMessageTitle = "系统消息：-------------";

    //系统设置
    public static bool isPhoneLock = false;		// 是否开启屏幕锁定
    public static bool isMusicOpen = true;		// 是否开启背景音乐
    public static bool isSoundOpen = true;		// 是否开启声音
    public static bool isContinueOnBreak = false;// 是否开启断线继续游戏

    public static bool isInGameState = false;	// 是否在游戏中
    public static bool isSwitchUser = false;

    //系统控制
    public static bool isFocus = false;			// 是否有焦点
    public static bool isForceQuit = false;		// 是否强制推出游戏
    public static bool isConnect = false;		// 是否连接服务器

    /// <summary>
    /// Starts on the two-player game until other code changes the selection.
    /// </summary>
    public static Game gameSelected = Game.NiuNiu2;

    /// <summary>
    /// Compared with the desk number in the game-over handlers to decide whether the local table's
    /// gameOverEvent fires.
    /// </summary>
    public static uint deskID = 111;

    /// <summary>
    /// The game classes narrow this to a byte when sending, and use it to index server-sent arrays
    /// such as iLimitNote.
    /// </summary>
    public static uint chairID = 111;

    // 游戏开始场景信息
    public static string SN;

    public static uint gameID;

    public static uint roomID;

    public static string roomIP;

    public static uint roomPort;

    public static int roomCoinLimit;

    // 支付信息
    public static double payCash;

    public static Umeng.GA.PaySource paySource;

    public static double payCoin;

    /// <summary>
    /// Holds one of the UserState codes. The refresh handlers set it to USER_SITTING whenever the
    /// local user's money changes.
    /// </summary>
    public static int userState = UserState.USER_NO_STATE;

    public static bool openSendPower = true;

    public static bool openPayPower = true;

    /// <summary>
    /// One hundred characters, all '\0' until something fills them.
    /// </summary>
    public static char[] switchFlag = new char[100];

    public static char miStoreCtrl = '1';

    public static char iosPayModeCtrl = '2';

    /// <summary>
    /// Builds the avatar name from the sex value alone, e.g. userSex 0 gives "photo_0". userPhotoID
    /// plays no part.
    /// </summary>
    public static string GetUserPhotoName()
    {
        return "photo_" + UserInfo.userSex;
    }
}
