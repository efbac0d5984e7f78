/*
 * Turns a game button click into a room list request and, when the matching reply arrives, fills
 * the room grid and switches the menu panels to the room page. OnBtnClick records the chosen game
 * in UserInfo, updates per-game counters in PlayerPrefs, asks GameHall for rooms and coins, and
 * shows a waiting tip. Every BtnGame subscribes to GameHall's getRoomListEvent in Start, so each
 * reply reaches all of them. OnGetRoomList acts only for the button that was clicked and whose
 * gameNameID matches UserInfo.gameID. It builds the room buttons with AddNiuNiuRoom or
 * AddLKFishRoom, chosen by UserInfo.gameSelected.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using cyteLix.Net.protcol;
using cyteLix.Net;

public class BtnGame : MonoBehaviour
{
    /// <summary>
    /// 游戏类型ID
    /// </summary>
    public uint gameKindID = 1;
    /// <summary>
    /// Drives both switches in this class. Only 10900200, 10900400, 10900600 and 70601800 pick a
    /// game. Any other value leaves UserInfo.gameSelected as it was but still requests rooms.
    /// </summary>
    public uint gameNameID = 10900200;

    public AudioClip btn_2;
    /// <summary>
    /// A click sets this flag, and only a reply whose bHandleCode is 10 clears it. While it is set,
    /// each room list reply for this game adds rooms to the grid.
    /// </summary>
    bool isBtnClick;
    void Start()
    {
        EventDelegate.Add(GetComponent<UIButton>().onClick, OnBtnClick);

        GameHall.Instance.getRoomListEvent += OnGetRoomList;
    }

    /// <summary>
    /// Unsubscribes so that GameHall's event no longer holds this destroyed button. The
    /// subscription in Start and this removal must stay paired.
    /// </summary>
    void OnDestroy()
    {
        GameHall.Instance.getRoomListEvent -= OnGetRoomList;
    }

    public void OnBtnClick()
    {
        SceneLogin.Instance.PlaySound(btn_2);

        UserInfo.gameID = gameNameID;

        // The four PlayerPrefs counters act as ranks. The clicked game's counter is set to 0, and
        // each game named in its case whose counter is below the clicked game's old value goes up
        // by one. Keys never set read as 0. Example: NiuNiu2=3, NiuNiu4=1, NiuNiuTongBi=4,
        // FishGame=2. Clicking NiuNiu2 gives NiuNiu4 2 and FishGame 3, leaves NiuNiuTongBi at 4,
        // and sets NiuNiu2 to 0. Each case updates only the games it names.
        switch (gameNameID)
        {
            case 10900200:
                UserInfo.gameSelected = Game.NiuNiu2;
                if (PlayerPrefs.GetInt("NiuNiu4") < PlayerPrefs.GetInt("NiuNiu2"))
                {
                    PlayerPrefs.SetInt("NiuNiu4", PlayerPrefs.GetInt("NiuNiu4") + 1);
                }
                if (PlayerPrefs.GetInt("NiuNiuTongBi") < PlayerPrefs.GetInt("NiuNiu2"))
                {
                    PlayerPrefs.SetInt("NiuNiuTongBi", PlayerPrefs.GetInt("NiuNiuTongBi") + 1);
                }
                if (PlayerPrefs.GetInt("FishGame") < PlayerPrefs.GetInt("NiuNiu2"))
                {
                    PlayerPrefs.SetInt("FishGame", PlayerPrefs.GetInt("FishGame") + 1);
                }
                PlayerPrefs.SetInt("NiuNiu2", 0);
                break;
            case 10900400:
                UserInfo.gameSelected = Game.NiuNiu4;
                if (PlayerPrefs.GetInt("FishGame") < PlayerPrefs.GetInt("NiuNiu4"))
                {
                    PlayerPrefs.SetInt("FishGame", PlayerPrefs.GetInt("FishGame") + 1);
                }
                PlayerPrefs.SetInt("NiuNiu4", 0);
                break;
            case 10900600:
                UserInfo.gameSelected = Game.NiuNiuTongBi;
                if (PlayerPrefs.GetInt("NiuNiu2") < PlayerPrefs.GetInt("NiuNiuTongBi"))
                {
                    PlayerPrefs.SetInt("NiuNiu2", PlayerPrefs.GetInt("NiuNiu2") + 1);
                }
                if (PlayerPrefs.GetInt("NiuNiu4") < PlayerPrefs.GetInt("NiuNiuTongBi"))
                {
                    PlayerPrefs.SetInt("NiuNiu4", PlayerPrefs.GetInt("NiuNiu4") + 1);
                }
                if (PlayerPrefs.GetInt("FishGame") < PlayerPrefs.GetInt("NiuNiuTongBi"))
                {
                    PlayerPrefs.SetInt("FishGame", PlayerPrefs.GetInt("FishGame") + 1);
                }
                PlayerPrefs.SetInt("NiuNiuTongBi", 0);
                break;
            case 70601800:
                UserInfo.gameSelected = Game.FishGame;
                if (PlayerPrefs.GetInt("NiuNiu4") < PlayerPrefs.GetInt("FishGame"))
                {
                    PlayerPrefs.SetInt("NiuNiu4", PlayerPrefs.GetInt("NiuNiu4") + 1);
                }
                PlayerPrefs.SetInt("FishGame", 0);
                break;
        }
        // Both requests go out before the waiting tip appears. The room list comes back through
        // OnGetRoomList, which hides the tip again.
        GameHall.Instance.GetRoomList(gameKindID, gameNameID);
        GameHall.Instance.GetGameCoin();
        SceneLogin.Instance.tipConnect.SetActive(true);
        SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在获取房间列表...");

        isBtnClick = true;
    }
    /// <summary>
    /// Each matching reply adds its rooms and hides the tip. The panel animations and the reset of
    /// isBtnClick happen only when bHandleCode is 10. A reply with another code therefore adds
    /// rooms but leaves the flag set, so further replies still add rooms.
    /// </summary>
    public void OnGetRoomList(MSG_GP_R_RoomListInfo pro)
    {
        if (isBtnClick && UserInfo.gameID == gameNameID)
        {
            SceneLogin.Instance.pnlRoomGrid.SetActive(true);
            // The three NiuNiu variants share one builder; only the fish game filters its rooms.
            switch (UserInfo.gameSelected)
            {
                case Game.NiuNiu2:
                    AddNiuNiuRoom(pro.list);
                    break;
                case Game.NiuNiu4:
                    AddNiuNiuRoom(pro.list);
                    break;
                case Game.NiuNiuTongBi:
                    AddNiuNiuRoom(pro.list);
                    break;
                case Game.FishGame:
                    AddLKFishRoom(pro.list);
                    break;
                default:
                    break;
            }

            SceneLogin.Instance.tipConnect.SetActive(false);
            if (pro.header.bHandleCode == 10)
            {
                isBtnClick = false;
                SceneLogin.Instance.PlayAnim();
                // MonoBehaviour.Invoke finds PlayAnim by name and calls it after 0.3 seconds.
                // Renaming that method breaks this call without a compile error.
                SceneLogin.Instance.pnlRoomGrid.GetComponent<PnlRoomGrid>().Invoke("PlayAnim", 0.3f);
                SceneLogin.Instance.pnlMenu.GetComponent<PnlMenu>().InvokeMethod("ReverseAnim", 0f);
                SceneLogin.Instance.pnlMenu.GetComponent<PnlMenu>().InvokeMethod("PlayAnim", 0.3f);
                SceneLogin.Instance.pnlMenu.GetComponent<PnlMenu>().InvokeMethod("SwitchToRoomPage", 0.3f);
                SceneLogin.Instance.pnlGameGrid.GetComponent<PnlGameGrid>().InvokeAnim("ReverseAnim", 0f);
                SceneLogin.Instance.pnlGameGrid.GetComponent<PnlGameGrid>().Hide(0.3f);
            }
        }
    }

    /// <summary>
    /// Adds one BtnRoom per record, in list order, with roomIndex counting from 1. InitRoomShow
    /// runs last because it reads the fields set here. The address is UserInfo.netChar prefixed to
    /// the record's IP. minCoinLimit is i64LeaseTimeStart narrowed to int, and szBattleGameTable is
    /// decoded with the platform's default encoding.
    /// </summary>
    private void AddNiuNiuRoom(List<RoomInfoRec> room)
    {
        for (int i = 0; i < room.Count; i++)
        {
            BtnRoom btnRoom = SceneLogin.Instance.pnlGameMenu.GetComponent<PnlGameMenu>().pnlRoomGrid.GetComponent<PnlRoomGrid>().AddRoom();
            btnRoom.uKindID = room[i].uKindID;
            btnRoom.uNameID = room[i].uNameID;
            btnRoom.uRoomID = room[i].uRoomID;
            btnRoom.uPeopleCount = room[i].uPeopleCount;
            btnRoom.uDeskCount = room[i].uDeskCount;
            btnRoom.uServicePort = room[i].uServicePort;
            btnRoom.szServiceIP = UserInfo.netChar + room[i].szServiceIP;
            btnRoom.szGameRoomName = room[i].szGameRoomName;
            btnRoom.uVer = room[i].uVer;
            btnRoom.roomIndex = i + 1;
            btnRoom.minCoinLimit = (int)room[i].i64LeaseTimeStart;
            btnRoom.szBattleGameTable = Encoding.Default.GetString(room[i].szBattleGameTable);
            btnRoom.InitRoomShow();
        }
    }
    /// <summary>
    /// Works like AddNiuNiuRoom but skips records whose i64LeaseTimeStart, narrowed to int, is not
    /// above 0. roomIndex still follows the position in the full list. Example: if the first record
    /// is skipped, the first button shown has index 2.
    /// </summary>
    private void AddLKFishRoom(List<RoomInfoRec> room)
    {
        for (int i = 0; i < room.Count; i++)
        {
            if ((int)room[i].i64LeaseTimeStart > 0)
            {
                BtnRoom btnRoom = SceneLogin.Instance.pnlGameMenu.GetComponent<PnlGameMenu>().pnlRoomGrid.GetComponent<PnlRoomGrid>().AddRoom();
                btnRoom.uKindID = room[i].uKindID;
                btnRoom.uNameID = room[i].uNameID;
                btnRoom.uRoomID = room[i].uRoomID;
                btnRoom.uPeopleCount = room[i].uPeopleCount;
                btnRoom.uDeskCount = room[i].uDeskCount;
                btnRoom.uServicePort = room[i].uServicePort;
                btnRoom.szServiceIP = UserInfo.netChar + room[i].szServiceIP;
                btnRoom.szGameRoomName = room[i].szGameRoomName;
                btnRoom.uVer = room[i].uVer;
                btnRoom.roomIndex = i + 1;
                // tasteRoom is true when bit 8192 of dwRoomRule is set. BtnRoom hands it to
                // FishGameController when this room is entered.
                btnRoom.tasteRoom = (room[i].dwRoomRule & 8192ul) != 0;
                btnRoom.minCoinLimit = (int)room[i].i64LeaseTimeStart;
                btnRoom.szBattleGameTable = Encoding.Default.GetString(room[i].szBattleGameTable);
                btnRoom.InitRoomShow();
            }
        }
    }
}
