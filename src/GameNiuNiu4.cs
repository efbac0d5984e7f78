/*
 * Links the four-player table's network messages to its UI. The send methods build protocol
 * messages for the local chair and pass them to GameBase's client. The On… handlers store round
 * data in public fields and raise events. Compared with the two-player class, it adds
 * grabHogMoney, taken from each waiting-status message, and a userSit event. The first
 * waiting-status message after loading defers its events by one second through
 * MonoBehaviour.Invoke, keeping the message in a field because Invoke cannot pass arguments. Later
 * messages raise their events at once. Awake registers the component as the static Instance.
 */
using System.Collections.Generic;
using cyteLix.Net.protcol;
using UnityEngine;

public class GameNiuNiu4 : MonoBehaviour
{
    private static GameNiuNiu4 _instance;
    public static GameNiuNiu4 Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// The handlers null-check each event before raising it, since raising an event with no
    /// subscribers throws NullReferenceException.
    /// </summary>
    public delegate void hogBeginDelegate(int chairID);
    public event hogBeginDelegate hogBeginEvent;
    public delegate void hogResultDelegate(int chairID);
    public event hogResultDelegate hogResultEvent;
    public delegate void hogFinishDelegate(int chairID);
    public event hogFinishDelegate hogFinishEvent;

    public delegate void betBeginDelegate(long maxCount);
    public event betBeginDelegate betBeginEvent;
    public delegate void betResultDelegate(int chairID, long betCount);
    public event betResultDelegate betResultEvent;

    public delegate void sendCardBeginDelegate();
    public event sendCardBeginDelegate sendCardBeginEvent;
    public delegate void sendCardResultDelegate();
    public event sendCardResultDelegate sendCardResultEvent;

    public delegate void showBeginDelegate();
    public event showBeginDelegate showBeginEvent;
    public delegate void showResultDelegate(int chairID);
    public event showResultDelegate showResultEvent;

    public delegate void gameEndDelegate();
    public event gameEndDelegate gameEndEvent;
    public delegate void gameOverDelegate();
    public event gameOverDelegate gameOverEvent;

    public delegate void refreshUserInfoDelegate(int userID, long coinCount);
    public event refreshUserInfoDelegate refreshUserInfoEvent;

    public delegate void userSitDelegate(int userID);
    public event userSitDelegate userSitEvent;
    public delegate void waitForNewGameDelegate();
    public event waitForNewGameDelegate waitForNewGameEvent;
    public delegate void waitForBetOrHogStatusDelegate(MSG_GR_R_4_StatusBetOrHog pro);
    public event waitForBetOrHogStatusDelegate waitForBetOrHogStatusEvent;
    public delegate void waitForShowCardStatusDelegate(MSG_GR_R_4_WaitForShowCard pro);
    public event waitForShowCardStatusDelegate waitForShowCardStatusEvent;

    /// <summary>
    /// True only while the local chair won the hog phase. OnHogFinish sets it from the announced
    /// chair, and OnGameOver clears it.
    /// </summary>
    [HideInInspector]
    public bool isHog = false;

    /// <summary>
    /// Overwritten by every waiting-status message, from the argument for new game or from
    /// iRobNtMoney for bet/hog and show-card, before any event fires. Subscribers therefore read
    /// the new value.
    /// </summary>
    [HideInInspector]
    public int grabHogMoney;

    /// <summary>
    /// Four seats by five cards. OnSendCardBegin swaps in the received array, so anything read
    /// before the first deal sees zeros.
    /// </summary>
    [HideInInspector]
    public byte[,] card = new byte[4, 5];

    [HideInInspector]
    public byte[] cardResult = new byte[4];

    /// <summary>
    /// Four slots copied one by one in OnGameEnd, while cardResult is replaced by the message's own
    /// array.
    /// </summary>
    [HideInInspector]
    public long[] coinResult = new long[4];

    /// <summary>
    /// Pending money deltas for users absent from GameBase.userlist when their refresh arrived.
    /// RefreshUserListInfo applies and removes them once the user is listed.
    /// </summary>
    private Dictionary<int, long> userListCurrent = new Dictionary<int, long>();

    /// <summary>
    /// Holds the bet/hog status for the delayed first-game callback, because Invoke calls a
    /// parameterless method. It is written before that Invoke is scheduled.
    /// </summary>
    private MSG_GR_R_4_StatusBetOrHog pro_betOrHog;

    /// <summary>
    /// Holds the show-card status for the delayed first-game callback, written before its Invoke is
    /// scheduled.
    /// </summary>
    private MSG_GR_R_4_WaitForShowCard pro_waitForShowCard;

    /// <summary>
    /// True until the first waiting-status message of any of the three kinds arrives. Nothing in
    /// this class sets it back, so only that first message takes the delayed path.
    /// </summary>
    private bool isFirstGame = true;

    private void Awake()
    {
        _instance = this;
    }

    #region 消息发送

    /// <summary>
    /// Sends the local chair's hog choice, with the chair narrowed to a byte and both other flags
    /// zero.
    /// </summary>
    public void Hog(byte isHog)
    {
        MSG_GR_RS_4_HogBegin pro = new MSG_GR_RS_4_HogBegin();
        pro.bDeskStation = (byte)UserInfo.chairID;
        pro.iValue = isHog;
        pro.bCallScoreflag = 0;
        pro.bPlayer = 0;
        GameBase.Instance.client.SendPro(pro);
    }

    /// <summary>
    /// Sends the bet amount with a fixed verb type of 6 and an all-zero three-byte card field.
    /// </summary>
    public void Bet(long betCount)
    {
        MSG_GR_S_4_BetBegin pro = new MSG_GR_S_4_BetBegin();
        pro.iVrebType = 6;
        pro.iNote = betCount;
        pro.bUpCard = new byte[3];
        GameBase.Instance.client.SendPro(pro);
    }

    /// <summary>
    /// Sends three card values in the order given, each narrowed to a byte, with verb type 2.
    /// </summary>
    public void ShowCard(int i, int j, int k)
    {
        MSG_GR_S_4_ShowCard pro = new MSG_GR_S_4_ShowCard();
        pro.iVrebType = 2;
        pro.bUpCard = new byte[] { (byte)i, (byte)j, (byte)k };
        GameBase.Instance.client.SendPro(pro);
    }

    #endregion


    #region 消息回调

    /// <summary>
    /// 开始抢庄
    /// </summary>
    /// <param name="pro"></param>
    public void OnHogBegin(MSG_GR_RS_4_HogBegin pro)
    {
        if (hogBeginEvent != null)
        {
            hogBeginEvent(pro.bDeskStation);
        }

        // Hogging marks the player as in a game until OnGameEnd clears the flag.
        UserInfo.isInGameState = true;
    }

    /// <summary>
    /// 抢庄结果
    /// </summary>
    /// <param name="pro"></param>
    public void OnHogResult(MSG_GR_R_4_HogResult pro)
    {

    }

    /// <summary>
    /// 抢庄完毕
    /// </summary>
    public void OnHogFinish(MSG_GR_R_4_HogFinish pro)
    {
        // Any other chair resets isHog, so the flag always follows the latest finish message.
        if (pro.bDeskStation == UserInfo.chairID)
        {
            isHog = true;
        }
        else
        {
            isHog = false;
        }
        if (hogFinishEvent != null)
        {
            hogFinishEvent(pro.bDeskStation);
        }
    }

    /// <summary>
    /// 开始下注
    /// </summary>
    /// <param name="pro"></param>
    public void OnBetBegin(MSG_GR_R_4_BetBegin pro)
    {
        if (betBeginEvent != null)
        {
            // Forwards only the local chair's limit. iLimitNote needs an entry at index chairID,
            // or this throws IndexOutOfRangeException.
            betBeginEvent(pro.iLimitNote[UserInfo.chairID]);
        }
    }

    /// <summary>
    /// 下注结果
    /// </summary>
    /// <param name="pro"></param>
    public void OnBetResult(MSG_GR_R_4_BetResult pro)
    {
        if (betResultEvent != null)
        {
            betResultEvent(pro.iOutPeople, pro.iCurNote);
        }
    }

    /// <summary>
    /// 开始发牌
    /// </summary>
    /// <param name="pro"></param>
    public void OnSendCardBegin(MSG_GR_R_4_SendCardBegin pro)
    {
        // Stored before the event so subscribers can read all four seats' cards during the
        // callback.
        card = pro.iUserCard;
        if (sendCardBeginEvent != null)
        {
            sendCardBeginEvent();
        }
    }

    /// <summary>
    /// 发牌结果
    /// </summary>
    public void OnSendCardResult(MSG_GR_R_4_SendCardResult pro)
    {
        if (sendCardResultEvent != null)
        {
            sendCardResultEvent();
        }
    }

    public void OnShowBegin(MSG_GR_R_4_ShowBegin pro)
    {
        if (showBeginEvent != null)
        {
            showBeginEvent();
        }
    }

    public void OnShowResult(MSG_GR_R_4_ShowCardResult pro)
    {
        if (showResultEvent != null)
        {
            showResultEvent(pro.bDeskStation);
        }
    }

    public void OnGameEnd(MSG_GR_R_4_GameEnd pro)
    {
        // iChangeMoney must hold at least four entries for these copies.
        cardResult = pro.iCardShape;
        coinResult[0] = pro.iChangeMoney[0];
        coinResult[1] = pro.iChangeMoney[1];
        coinResult[2] = pro.iChangeMoney[2];
        coinResult[3] = pro.iChangeMoney[3];
        if (gameEndEvent != null)
        {
            gameEndEvent();
        }

        // Cleared after the event, so subscribers still see the in-game flag.
        UserInfo.isInGameState = false;
    }

    /// <summary>
    /// The event fires only when handle matches the local desk. The listed users whose bDeskNO
    /// matches are set to sitting in every case, and isHog is cleared in every case.
    /// </summary>
    public void OnGameOver(int handle)
    {
        if (handle == UserInfo.deskID)
        {
            if (gameOverEvent != null)
            {
                gameOverEvent();
            }
        }
        foreach (UserInfoStruct user in GameBase.Instance.userlist.Values)
        {
            if (user.bDeskNO == handle)
            {
                user.bUserState = UserState.USER_SITTING;
            }
        }
        isHog = false;
    }

    public void OnRefreshUserInfo(MSG_GR_R_4_RefreshUserInfo pro)
    {
        // Known users get the delta added and their counts overwritten. For unknown users only the
        // money is queued, and their counts from this message are not kept.
        if (GameBase.Instance.userlist.ContainsKey(pro.dwUserID))
        {
            GameBase.Instance.userlist[pro.dwUserID].i64Money += pro.dwMoney;
            GameBase.Instance.userlist[pro.dwUserID].uWinCount = pro.bWinCount;
            GameBase.Instance.userlist[pro.dwUserID].uLostCount = pro.bLostCount;
            GameBase.Instance.userlist[pro.dwUserID].uMidCount = pro.bMidCount;
            GameBase.Instance.userlist[pro.dwUserID].uCutCount = pro.bCutCount;
        }
        else
        {
            // The error is logged for every refresh of an absent user, and the delta is still
            // queued below.
            Debug.LogError("刷新用户信息，当前用户不再用户列表之中");
            // A user ID already waiting for the delayed flush adds to its pending delta.
            if (userListCurrent.ContainsKey(pro.dwUserID))
                userListCurrent[pro.dwUserID] += pro.dwMoney;
            else
                userListCurrent.Add(pro.dwUserID, pro.dwMoney);
            // One pending flush at a time. Example: absent user 9 gets +200 then +50 inside two
            // seconds, so 250 is applied if user 9 is listed when the flush runs.
            if (!IsInvoking("RefreshUserListInfo"))
            {
                Invoke("RefreshUserListInfo", 2);
            }
        }
        // The local user's four-player coin total takes the same delta, whether the list entry
        // existed or not.
        if (pro.dwUserID == UserInfo.userID)
        {
            UserInfo.userState = UserState.USER_SITTING;
            UserInfo.userCoinInSiRenNiuNiu += pro.dwMoney;
        }
        if (refreshUserInfoEvent != null)
        {
            // Subscribers receive the delta, not the new balance.
            refreshUserInfoEvent(pro.dwUserID, pro.dwMoney);
        }
    }

    public void OnReceiveGameStatus()
    {

    }

    /// <summary>
    /// On the first call, both callbacks are scheduled one second out and nothing fires now. On
    /// later calls, waitForNewGame and then userSit fire at once. Example: a first call with 500
    /// sets grabHogMoney to 500 at once, and subscribers hear both events about a second later.
    /// </summary>
    public void OnWaitForNewGame(int _grabHogMoney)
    {
        grabHogMoney = _grabHogMoney;
        if (isFirstGame)
        {
            Invoke("WaitForNewGameEvent", 1);
            Invoke("UserSitEvent", 1);
            isFirstGame = false;
        }
        else
        {
            if (waitForNewGameEvent != null)
            {
                waitForNewGameEvent();
            }
            if (userSitEvent != null)
            {
                userSitEvent(UserInfo.userID);
            }
        }
    }

    /// <summary>
    /// Same split as OnWaitForNewGame, but on the immediate path userSit fires before the status
    /// event, and the first message is parked in pro_betOrHog for the delayed callback.
    /// </summary>
    public void OnWaitForUserBetOrHog(MSG_GR_R_4_StatusBetOrHog pro)
    {
        grabHogMoney = pro.iRobNtMoney;
        if (isFirstGame)
        {
            Invoke("UserSitEvent", 1);
            pro_betOrHog = pro;
            Invoke("WaitForBetOrHogStatusEvent", 1);
            isFirstGame = false;
        }
        else
        {
            if (userSitEvent != null)
            {
                userSitEvent(UserInfo.userID);
            }
            if (waitForBetOrHogStatusEvent != null)
            {
                waitForBetOrHogStatusEvent(pro);
            }
        }
    }

    /// <summary>
    /// Same split again, with the first message parked in pro_waitForShowCard. userSit fires first
    /// on the immediate path.
    /// </summary>
    public void OnWaitForUserShowCard(MSG_GR_R_4_WaitForShowCard pro)
    {
        grabHogMoney = pro.iRobNtMoney;
        if (isFirstGame)
        {
            Invoke("UserSitEvent", 1);
            pro_waitForShowCard = pro;
            Invoke("WaitForShowCardStatusEvent", 1);
            isFirstGame = false;
        }
        else
        {
            if (userSitEvent != null)
            {
                userSitEvent(UserInfo.userID);
            }
            if (waitForShowCardStatusEvent != null)
            {
                waitForShowCardStatusEvent(pro);
            }
        }
    }

    #endregion

    #region 用户刷新

    /// <summary>
    /// Entries whose user is still missing stay queued until a later flush.
    /// </summary>
    private void RefreshUserListInfo()
    {
        // The keys are copied because removing from a Dictionary while enumerating its Keys throws
        // InvalidOperationException.
        foreach (int userid in new List<int>(userListCurrent.Keys))
        {
            if (GameBase.Instance.userlist.ContainsKey(userid))
            {
                GameBase.Instance.userlist[userid].i64Money += userListCurrent[userid];
                userListCurrent.Remove(userid);
            }
        }
    }

    #endregion


    #region 调用

    /// <summary>
    /// Parameterless wrappers that MonoBehaviour.Invoke calls by name. Renaming one breaks the
    /// matching Invoke string without a compile error.
    /// </summary>
    private void WaitForNewGameEvent()
    {
        if (waitForNewGameEvent != null)
        {
            waitForNewGameEvent();
        }
    }

    /// <summary>
    /// Reads UserInfo.userID when the callback fires, not when it was scheduled.
    /// </summary>
    private void UserSitEvent()
    {
        if (userSitEvent != null)
        {
            userSitEvent(UserInfo.userID);
        }
    }

    /// <summary>
    /// Passes the message stored when the delayed call was scheduled.
    /// </summary>
    private void WaitForBetOrHogStatusEvent()
    {
        if (waitForBetOrHogStatusEvent != null)
        {
            waitForBetOrHogStatusEvent(pro_betOrHog);
        }
    }

    private void WaitForShowCardStatusEvent()
    {
        if (waitForShowCardStatusEvent != null)
        {
            waitForShowCardStatusEvent(pro_waitForShowCard);
        }
    }

    #endregion
}
