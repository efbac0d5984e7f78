/*
 * Holds one room record from a room list and shows its name, coin limit, crowding and tier. On
 * click it stores the room's address in UserInfo and loads that game's scene. BtnGame fills the
 * public fields and then calls InitRoomShow. InitRoomShow picks the crowding sprite from the seat
 * count and passes the labels to the NiuNiu or fish layout, according to UserInfo.gameSelected.
 * The fish scene loads through a coroutine; the NiuNiu scenes load through Application.LoadLevel.
 * A button destroys itself when disabled, so hiding a room grid removes all of its buttons.
 */
using cyteLix.Net;
using cyteLix.Net.protcol;
using System.Collections;
using UnityEngine;
/// <summary>
/// 游戏世界中的房间按钮
/// </summary>
public class BtnRoom : MonoBehaviour
{
    [HideInInspector]
    public int roomIndex;
    [HideInInspector]
    public uint uKindID;
    [HideInInspector]
    public uint uNameID;
    [HideInInspector]
    public uint uRoomID;
    [HideInInspector]
    public uint uPeopleCount;
    [HideInInspector]
    public uint uDeskCount;
    [HideInInspector]
    public uint uServicePort;
    [HideInInspector]
    public string szServiceIP;
    [HideInInspector]
    public string szGameRoomName;
    [HideInInspector]
    public uint uVer;
    /// <summary>
    /// Set only by BtnGame.AddLKFishRoom; NiuNiu rooms keep false.
    /// </summary>
    [HideInInspector]
    public bool tasteRoom;
    /// <summary>
    /// Shown in the coin label. For NiuNiu rooms it also picks the tier sprite.
    /// </summary>
    [HideInInspector]
    public int minCoinLimit;
    [HideInInspector]
    public string szBattleGameTable;

    public UILabel lblRoomName;
    public UILabel lblCoinLimit;
    public UISprite sptRoomState;

    /// <summary>
    /// LoadScene reads this, so it must be set before that coroutine starts.
    /// </summary>
    [HideInInspector]
    public string loadSceneName = string.Empty;

    void Start()
    {
        EventDelegate.Add(GetComponent<UIButton>().onClick, OnBtnClick);
    }


    void OnDisable()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// The seats per desk come from uNameID: 2, 4, 6 or 8. Example: uNameID 10900400 with 10 desks
    /// gives 40 seats; 30 people give a rate of 75, which is at least 70, so the sprite is
    /// roomState_adv. An unknown uNameID or zero desks gives 0 seats, a rate of 0, and
    /// roomState_pri.
    /// </summary>
    public void InitRoomShow()
    {
        int maxSeats = 0;
        switch (uNameID)
        {
            case 10900200:
                maxSeats = 2 * (int)uDeskCount;
                break;
            case 10900400:
                maxSeats = 4 * (int)uDeskCount;
                break;
            case 10900600:
                maxSeats = 6 * (int)uDeskCount;
                break;
            case 70601800:
                maxSeats = 8 * (int)uDeskCount;
                break;
            default:
                break;
        }
        // uPeopleCount * 100L is computed as a long, so a large count cannot overflow before the
        // division.
        int curRate = maxSeats > 0 ? (int)(uPeopleCount * 100L / maxSeats) : 0;
        if (curRate <= 30)
        {
            sptRoomState.spriteName = "roomState_pri";
        }
        else if (curRate > 30 && curRate < 70)
        {
            sptRoomState.spriteName = "roomState_mid";
        }
        else if (curRate >= 70)
        {
            sptRoomState.spriteName = "roomState_adv";
        }

        // The layout follows the game chosen in UserInfo, not this room's own uNameID.
        switch (UserInfo.gameSelected)
        {
            case Game.NiuNiu2:
                SetNiuNiuRoomShow();
                break;
            case Game.NiuNiu4:
                SetNiuNiuRoomShow();
                break;
            case Game.NiuNiuTongBi:
                SetNiuNiuRoomShow();
                break;
            case Game.FishGame:
                SetFishRoomShow();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// UserInfo gets the room address, port and ID before the scene load starts, so the game scene
    /// can read them. A uNameID outside the four known values loads nothing but still shows the
    /// waiting tip.
    /// </summary>
    public void OnBtnClick()
    {
        UserInfo.roomIP = szServiceIP;
        UserInfo.roomID = uRoomID;
        UserInfo.roomPort = uServicePort;
        switch (uNameID)
        {
            case 10900200:
                Application.LoadLevel("SceneNiuNiu2");
                break;
            case 10900400:
                Application.LoadLevel("SceneNiuNiu4");
                break;
            case 10900600:
                Application.LoadLevel("SceneNiuNiuTongBi");
                break;
            case 70601800:
                // FishGameController.tasteRoom is static, so it carries this room's flag into the
                // fish scene.
                FishGameController.tasteRoom = tasteRoom;
                loadSceneName = "SceneFishGame";
                // StartCoroutine looks up LoadScene by its string name. Renaming that method stops
                // the fish scene from loading without a compile error.
                StartCoroutine("LoadScene");
                break;
        }
        SceneLogin.Instance.tipConnect.SetActive(true);
        SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在进入游戏...");
    }

    void SetNiuNiuRoomShow()
    {
        lblRoomName.text = szGameRoomName;

        float cutMins;
        // Under 10000 the limit shows in thousands with decimals, so 2500 shows 2.5. Above that,
        // it shows in ten-thousands, so 15000 shows 1.5.
        if (minCoinLimit < 10000)
        {
            cutMins = minCoinLimit / 1000.0f;
            lblCoinLimit.text = "(" + cutMins + "千)";
        }
        else
        {
            cutMins = minCoinLimit / 10000.0f;
            lblCoinLimit.text = "(" + cutMins + "万)";
        }
        // Tiers by minCoinLimit: below 200000 is room_pri, 200000 through 2000000 is room_mid, and
        // above that is room_adv. Example: 150000 shows (15万) on room_pri.
        if (minCoinLimit < 200000)
        {
            GetComponent<UISprite>().spriteName = "room_pri";
        }
        else if (minCoinLimit >= 200000 && minCoinLimit <= 2000000)
        {
            GetComponent<UISprite>().spriteName = "room_mid";
        }
        else if (minCoinLimit > 2000000)
        {
            GetComponent<UISprite>().spriteName = "room_adv";
        }
    }
    /// <summary>
    /// The coin label uses the same scale as SetNiuNiuRoomShow. Here the tier comes from the
    /// multiplier at the start of szBattleGameTable, not from the coin limit.
    /// </summary>
    void SetFishRoomShow()
    {
        lblRoomName.text = szGameRoomName + " " + szBattleGameTable;

        float cutMins;
        if (minCoinLimit < 10000)
        {
            cutMins = minCoinLimit / 1000.0f;
            lblCoinLimit.text = "(" + cutMins + "千)";
        }
        else
        {
            cutMins = minCoinLimit / 10000.0f;
            lblCoinLimit.text = "(" + cutMins + "万)";
        }
        try
        {
            // Parses the text before the first '倍' as a float; text with no '倍' is parsed whole. A
            // value of 1 or less gives room_pri, above 1 up to 2 gives room_mid, and above 2 gives
            // room_adv. Example: 1.5 followed by '倍' gives 1.5, so room_mid.
            float cutTimes = float.Parse(szBattleGameTable.Split('倍')[0]);
            if (cutTimes <= 1)
            {
                GetComponent<UISprite>().spriteName = "room_pri";
            }
            else if (cutTimes <= 2)
            {
                GetComponent<UISprite>().spriteName = "room_mid";
            }
            else
            {
                GetComponent<UISprite>().spriteName = "room_adv";
            }

        }
        catch (System.Exception)
        {
            // Text that does not parse, or a null szBattleGameTable, ends up here and falls back
            // to the primary sprite.
            Debug.LogError("房间名称解析错误！");
            GetComponent<UISprite>().spriteName = "room_pri";
        }
    }

    /// <summary>
    /// Yielding the AsyncOperation keeps the coroutine running until the scene has loaded.
    /// </summary>
    IEnumerator LoadScene()
    {
        AsyncOperation adync = Application.LoadLevelAsync(loadSceneName);

        yield return adync;
    }
}
