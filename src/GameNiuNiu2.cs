/*
 * Links the two-player table's network messages to its UI. The send methods build protocol
 * messages for the local chair and hand them to GameBase's client. The On… handlers take received
 * messages, copy the data the UI needs into public fields and raise C# events for subscribers.
 * Awake stores the component as the static Instance, so Instance is null until Awake runs and
 * points at the last component to wake. A round moves through hogging, betting, dealing, showing
 * and ending. Money refreshes for users not yet in GameBase.userlist are queued and applied two
 * seconds later.
 */
using System.Collections.Generic;
using cyteLix.Net.protcol;
using UnityEngine;

public class GameNiuNiu2 : MonoBehaviour
{
    private static GameNiuNiu2 _instance; 
	public static GameNiuNiu2 Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// The handlers below check each event for null before raising it, because invoking an event
	/// with no subscribers throws NullReferenceException.
	/// </summary>
	public delegate void hogBeginDelegate(int chairID);
    public event hogBeginDelegate hogBeginEvent;
	public delegate void hogResultDelegate(int chairID);
	public event hogResultDelegate hogResultEvent;
	public delegate void hogFinishDelegate(int chairID);
    public event hogFinishDelegate hogFinishEvent;

	public delegate void betBeginDelegate(long maxCount	);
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

	public delegate void waitForBetOrHogStatusDelegate(MSG_GR_R_2_StatusBetOrHog pro);
	public event waitForBetOrHogStatusDelegate waitForBetOrHogStatusEvent;
	public delegate void waitForShowCardStatusDelegate(MSG_GR_R_2_WaitForShowCard pro);
    public event waitForShowCardStatusDelegate waitForShowCardStatusEvent;

	/// <summary>
	/// True only while the local chair won the hog phase. OnHogFinish sets it from the announced
	/// chair, and OnGameOver clears it.
	/// </summary>
	[HideInInspector]
	public bool isHog = false;

	/// <summary>
	/// Two seats by five cards. OnSendCardBegin replaces this array with the received one, so
	/// anything read before the first deal sees zeros.
	/// </summary>
	[HideInInspector]
	public byte[,] card = new byte[2, 5];

	/// <summary>
	/// cardResult takes the message's own array in OnGameEnd, while coinResult keeps this two-slot
	/// array and copies seats 0 and 1 into it.
	/// </summary>
	[HideInInspector]
	public byte[] cardResult = new byte[2];

	[HideInInspector]
	public long[] coinResult = new long[2];

    /// <summary>
    /// Money deltas keyed by user ID, for users missing from GameBase.userlist when their refresh
    /// arrived. RefreshUserListInfo drains the entries whose user has since appeared.
    /// </summary>
    private Dictionary<int, long> userListCurrent = new Dictionary<int, long>();

    private void Awake()
    {
        _instance = this;
    }

    #region 消息发送

    /// <summary>
    /// Sends the local chair's hog choice. The chair number is narrowed to a byte to fit the
    /// message field, and the other two flags go out as zero.
    /// </summary>
    public void Hog(byte isHog)
	{
		MSG_GR_RS_2_HogBegin pro = new MSG_GR_RS_2_HogBegin();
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
		MSG_GR_S_2_BetBegin pro = new MSG_GR_S_2_BetBegin();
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
		MSG_GR_S_2_ShowCard pro = new MSG_GR_S_2_ShowCard();
		pro.iVrebType = 2;
		pro.bUpCard = new byte[] {(byte)i, (byte)j, (byte)k};
		GameBase.Instance.client.SendPro(pro);
	}

    #endregion


    #region 消息回调

    /// <summary>
    /// 开始抢庄
    /// </summary>
    /// <param name="pro"></param>
    public void OnHogBegin(MSG_GR_RS_2_HogBegin pro)
	{
		if(hogBeginEvent != null)
		{
			hogBeginEvent(pro.bDeskStation);
		}

		// Hogging marks the player as in a game, and OnGameEnd clears the flag again.
		UserInfo.isInGameState = true;
	}

    /// <summary>
    /// 抢庄结果
    /// </summary>
    /// <param name="pro"></param>
    public void OnHogResult(MSG_GR_R_2_HogResult pro)
    {
        
    }

    /// <summary>
    /// 抢庄完毕
    /// </summary>
    public void OnHogFinish(MSG_GR_R_2_HogFinish pro)
	{
		// Any chair other than the local one, including a later finish naming another chair,
		// resets isHog to false.
		if(pro.bDeskStation == UserInfo.chairID) 
		{
			isHog = true;
		}
		else
		{
			isHog = false;
		}
		if(hogFinishEvent != null)
		{
			hogFinishEvent(pro.bDeskStation);
		}
	}

    /// <summary>
    /// 开始下注
    /// </summary>
    /// <param name="pro"></param>
    public void OnBetBegin(MSG_GR_R_2_BetBegin pro)
	{
		if(betBeginEvent != null)
		{
			// Forwards only the local chair's limit, so iLimitNote must have an entry at index
			// chairID, or this throws IndexOutOfRangeException.
			betBeginEvent(pro.iLimitNote[UserInfo.chairID]);
		}
	}

    /// <summary>
    /// 下注结果
    /// </summary>
    /// <param name="pro"></param>
    public void OnBetResult(MSG_GR_R_2_BetResult pro)
	{
		if(betResultEvent != null)
		{
			betResultEvent(pro.iOutPeople, pro.iCurNote);
		}
	}

    /// <summary>
    /// 开始发牌
    /// </summary>
    /// <param name="pro"></param>
    public void OnSendCardBegin(MSG_GR_R_2_SendCardBegin pro)
	{
		// The cards are stored before the event fires, so subscribers can read card for both seats
		// inside the callback.
		card = pro.iUserCard;
		if(sendCardBeginEvent != null)
		{
			sendCardBeginEvent();
		}
	}

    /// <summary>
    /// 发牌结果
    /// </summary>
    public void OnSendCardResult(MSG_GR_R_2_SendCardResult pro)
	{
		if(sendCardResultEvent != null)
		{
			sendCardResultEvent();
		}
	}

	public void OnShowBegin(MSG_GR_R_2_ShowBegin pro)
	{
		if(showBeginEvent != null)
		{
			showBeginEvent();
		}
	}

	public void OnShowResult(MSG_GR_R_2_ShowCardResult pro)
	{
		if(showResultEvent != null)
		{
			showResultEvent(pro.bDeskStation);
		}
	}

	public void OnGameEnd(MSG_GR_R_2_GameEnd pro)
	{
		// iChangeMoney must hold at least two entries. Only indexes 0 and 1 are copied.
		cardResult = pro.iCardShape;
		coinResult[0] = pro.iChangeMoney[0];
		coinResult[1] = pro.iChangeMoney[1];
		if(gameEndEvent != null)
		{
			gameEndEvent();
		}

		// Cleared after the event, so subscribers still see the in-game flag while they handle the
		// end.
		UserInfo.isInGameState = false;
	}

	/// <summary>
	/// handle is compared with the local desk: gameOverEvent fires only for that desk. Every listed
	/// user whose bDeskNO matches is set back to sitting either way, and isHog is cleared whatever
	/// the desk.
	/// </summary>
	public void OnGameOver(int handle)
	{
		if(handle == UserInfo.deskID)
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
                // Setting a member through the foreach variable compiles only because
                // UserInfoStruct is a reference type, so the change lands in the shared list
                // entry.
                user.bUserState = UserState.USER_SITTING;
            }
        }
        isHog = false;
	}

	public void OnRefreshUserInfo(MSG_GR_R_2_RefreshUserInfo pro)
	{
        // Known users get the money delta added and their win, loss, mid and cut counts
        // overwritten. Unknown users only have the money delta queued, so the counts in this
        // message are not kept for them.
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
            // A second refresh inside the two-second window adds to the pending delta.
            if (userListCurrent.ContainsKey(pro.dwUserID))
                userListCurrent[pro.dwUserID] += pro.dwMoney;
            else
                userListCurrent.Add(pro.dwUserID, pro.dwMoney);
            // Only one flush is scheduled at a time. Example: user 7 is absent, and refreshes of
            // +100 and -30 inside two seconds leave 70 pending, which is added if user 7 is listed
            // when the flush runs.
            if (!IsInvoking("RefreshUserListInfo"))
            {
                Invoke("RefreshUserListInfo", 2);
            }
        }
		// The local user's coin total for this mode takes the same delta, whether or not the list
		// entry existed.
		if(pro.dwUserID == UserInfo.userID)
		{
			UserInfo.userState = UserState.USER_SITTING;
            UserInfo.userCoinInLiangRenNiuNiu += pro.dwMoney;
		}
		if(refreshUserInfoEvent != null)
		{
			// Subscribers receive the delta, not the new balance.
			refreshUserInfoEvent(pro.dwUserID, pro.dwMoney);
		}
	}

	public void OnReceiveGameStatus()
	{

	}

	public void OnWaitForNewGame()
	{

	}

	public void OnWaitForUserBetOrHog(MSG_GR_R_2_StatusBetOrHog pro)
	{
		if(waitForBetOrHogStatusEvent != null)
		{
			waitForBetOrHogStatusEvent(pro);
		}
	}

	public void OnWaitForUserShowCard(MSG_GR_R_2_WaitForShowCard pro)
	{
		if(waitForShowCardStatusEvent != null)
		{
			waitForShowCardStatusEvent(pro);
		}
	}

    #endregion

    #region 用户刷新

    /// <summary>
    /// Entries whose user is still not listed stay in the dictionary until a later flush finds
    /// them.
    /// </summary>
    private void RefreshUserListInfo()
    {
        // The keys are copied first because removing from a Dictionary while enumerating its Keys
        // throws InvalidOperationException.
        foreach(int userid in new List<int>(userListCurrent.Keys))
        {
            if (GameBase.Instance.userlist.ContainsKey(userid))
            {
                GameBase.Instance.userlist[userid].i64Money += userListCurrent[userid];
                userListCurrent.Remove(userid);
            }
        }
    }

    #endregion
}
