/*
 * Links the TongBi table's network messages to its UI. ShowCard and Collocation build messages for
 * the local chair and send them through GameBase's client. Each On… handler raises an event
 * carrying the received message unchanged, for subscribers to read. Two handlers do more:
 * OnGetCard keeps the dealt cards in the public cards field, and OnRefreshUserInfo applies money
 * and record changes to GameBase.userlist and to the local coin total. For users not yet listed,
 * that handler queues the money delta and flushes it two seconds later. Awake registers the
 * component as the static Instance.
 */
using cyteLix.Net.protcol;
using UnityEngine;
using System.Collections.Generic;

public class GameNiuNiuTongBi : MonoBehaviour
{
    private static GameNiuNiuTongBi _instance;
    public static GameNiuNiuTongBi Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// The handlers null-check each event before raising it, because an event with no subscribers
    /// throws NullReferenceException when invoked.
    /// </summary>
    public delegate void startGameDelegate(MSG_GR_R_TB_StartGame pro);
    public event startGameDelegate startGameEvent;
    public delegate void getCardDelegate(MSG_GR_R_TB_GetCard pro);
    public event getCardDelegate getCardEvent;
    public delegate void showCardDelegate(MSG_GR_RS_TB_ShowCard pro);
    public event showCardDelegate showCardEvent;
    public delegate void gameOverDelegate(MSG_GR_R_TB_OnGameOver pro);
    public event gameOverDelegate gameOverEvent;
    public delegate void refreshUserInfoDelegate(int userID, long coinCount);
    public event refreshUserInfoDelegate refreshUserInfoEvent;
    public delegate void onColDelegate(MSG_GR_RS_TB_Col pro);
    public event onColDelegate onColEvent;
    public delegate void receiveGameStatusDelegate(MSG_GR_R_TB_ReceiveGameStatus pro);
    public event receiveGameStatusDelegate receiveGameStatueEvent;
    public delegate void waitForUserAgreeDelegate(MSG_GR_R_TB_WaitAgreeStatus pro);
    public event waitForUserAgreeDelegate waitForUserAgreeEvent;
    public delegate void onSendCardDelegate(MSG_GR_R_TB_OnShowCard pro);
    public event onSendCardDelegate onSendCardEvent;
    public delegate void waitForShowCardStatusDelegate(MSG_GR_R_TB_WaitForShowCard pro);
    public event waitForShowCardStatusDelegate waitForShowCardStatusEvent;
    public delegate void waitForNewGameDelegate(MSG_GR_R_TB_WaitForNet pro);
    public event waitForNewGameDelegate waitForNewGameEvent;

    /// <summary>
    /// Six rows of five. OnGetCard swaps in the received array, so after the first deal its shape
    /// follows the message.
    /// </summary>
    [HideInInspector]
    public byte[,] cards = new byte[6, 5];

    [HideInInspector]
    public long[] coinResult = new long[2];

    /// <summary>
    /// Pending money deltas for users absent from GameBase.userlist. RefreshUserListInfo applies
    /// and removes each one once its user is listed.
    /// </summary>
    private Dictionary<int, long> userListCurrent = new Dictionary<int, long>();

    private void Awake()
    {
        _instance = this;
    }

    #region 消息发送

    /// <summary>
    /// Sends the three chosen card values plus two zero bytes to fill the five-slot field. The
    /// local chair and result go out as bytes and bIsRealPlayer as 1. All values are narrowed to
    /// bytes, so they are expected in 0–255.
    /// </summary>
    public void ShowCard(int i, int j, int k, int result)
    {
        MSG_GR_RS_TB_ShowCard pro = new MSG_GR_RS_TB_ShowCard();

        pro.byStaiton = (byte)UserInfo.chairID;
        pro.byDownCard = new byte[] { (byte)i, (byte)j, (byte)k, 0, 0 };
        pro.byShape = (byte)result;
        pro.bIsRealPlayer = 1;

        GameBase.Instance.client.SendPro(pro);
    }

    /// <summary>
    /// Maps the flag to 1 or 0 in bAutoCard for the local chair.
    /// </summary>
    public void Collocation(bool isCol)
    {
        MSG_GR_RS_TB_Col pro = new MSG_GR_RS_TB_Col();
        pro.bDeskStation = (byte)UserInfo.chairID;
        if (isCol)
        {
            pro.bAutoCard = 1;
        }
        else
        {
            pro.bAutoCard = 0;
        }
        GameBase.Instance.client.SendPro(pro);
    }

    #endregion


    #region 消息回调

    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="pro"></param>
    public void OnStartGame(MSG_GR_R_TB_StartGame pro)
    {
        if (startGameEvent != null)
        {
            startGameEvent(pro);
        }
    }

    /// <summary>
    /// 获得牌
    /// </summary>
    /// <param name="pro"></param>
    public void OnGetCard(MSG_GR_R_TB_GetCard pro)
    {
        // Stored before the event so subscribers can read cards during the callback.
        cards = pro.byUCard;
        if (getCardEvent != null)
        {
            getCardEvent(pro);
        }
    }

    /// <summary>
    /// 显示牌
    /// </summary>
    /// <param name="pro"></param>
    public void OnShowCard(MSG_GR_RS_TB_ShowCard pro)
    {
        if (showCardEvent != null)
        {
            showCardEvent(pro);
        }
    }

    /// <summary>
    /// 结束游戏
    /// </summary>
    /// <param name="pro"></param>
    public void OnGameOver(MSG_GR_R_TB_OnGameOver pro)
    {
        if (gameOverEvent != null)
        {
            gameOverEvent(pro);
        }
    }

    /// <summary>
    /// 刷新用户信息
    /// </summary>
    /// <param name="pro"></param>
    public void OnRefreshUserInfo(MSG_GR_R_TB_RefreshUserInfo pro)
    {
        // Known users get the delta added and their counts overwritten. For unknown users only the
        // money is queued, and the counts from this message are not kept.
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
            // A duplicate user ID while a flush is still pending adds to the pending delta.
            if (userListCurrent.ContainsKey(pro.dwUserID))
                userListCurrent[pro.dwUserID] += pro.dwMoney;
            else
                userListCurrent.Add(pro.dwUserID, pro.dwMoney);
            // Only one flush is pending at a time. Example: absent user 3 gets -40 then +10 inside
            // two seconds, so -30 is applied if user 3 is listed at flush time.
            if (!IsInvoking("RefreshUserListInfo"))
            {
                Invoke("RefreshUserListInfo", 2);
            }
        }
        // The local user's TongBi coin total takes the same delta, independent of the list entry.
        if (pro.dwUserID == UserInfo.userID)
        {
            UserInfo.userState = UserState.USER_SITTING;
            UserInfo.userCoinInTongBiNiuNiu += pro.dwMoney;
        }
        if (refreshUserInfoEvent != null)
        {
            // Subscribers receive the delta, not the new balance.
            refreshUserInfoEvent(pro.dwUserID, pro.dwMoney);
        }
    }

    /// <summary>
    /// 配牌
    /// </summary>
    /// <param name="pro"></param>
    public void OnCol(MSG_GR_RS_TB_Col pro)
    {
        if (onColEvent != null)
        {
            onColEvent(pro);
        }
    }

    /// <summary>
    /// 接受游戏状态
    /// </summary>
    public void OnReceiveGameStatus(MSG_GR_R_TB_ReceiveGameStatus pro)
    {
        if (receiveGameStatueEvent != null)
        {
            receiveGameStatueEvent(pro);
        }
    }

    /// <summary>
    /// 当前用户处于等待用户准备状态
    /// </summary>
    public void OnWaitUserAgree(MSG_GR_R_TB_WaitAgreeStatus pro)
    {
        if (waitForUserAgreeEvent != null)
        {
            waitForUserAgreeEvent(pro);
        }
    }

    /// <summary>
    /// 发牌
    /// </summary>
    public void OnSendCard(MSG_GR_R_TB_OnShowCard pro)
    {
        if (onSendCardEvent != null)
        {
            onSendCardEvent(pro);
        }
    }

    /// <summary>
    /// 等待开牌
    /// </summary>
    /// <param name="pro"></param>
    public void OnWaitForShowCard(MSG_GR_R_TB_WaitForShowCard pro)
    {
        if (waitForShowCardStatusEvent != null)
        {
            waitForShowCardStatusEvent(pro);
        }
    }

    /// <summary>
    /// 当前用户处于等待新一局游戏开始状态
    /// </summary>
    public void OnWaitForNewGame(MSG_GR_R_TB_WaitForNet pro)
    {
        if (waitForNewGameEvent != null)
        {
            waitForNewGameEvent(pro);
        }
    }

    #endregion

    #region 用户刷新

    /// <summary>
    /// Entries whose user is still missing stay in the dictionary for a later flush.
    /// </summary>
    private void RefreshUserListInfo()
    {
        // The keys are copied first because removing from a Dictionary during enumeration of its
        // Keys throws InvalidOperationException.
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
}
