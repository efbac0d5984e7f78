/*
 * Drives the lobby's top menu: it shows the logged-in user's photo, name and ID, sends toolbar
 * buttons to dialogs held by SceneLogin, and starts a game. Start game either enters directly when
 * UserInfo already holds a room port, or asks GameHall for the room list and coin count. The
 * room-list event then takes the first room, stores its address in UserInfo and loads the scene
 * chosen by gameNameID. Return and switch-user chain position tweens with delayed Invoke calls
 * across this panel, the grids and the login dialog.
 */
using UnityEngine;

using cyteLix.Net;
using cyteLix.Net.protcol;

public class PnlMenu : MonoBehaviour
{
	public GameObject bgMenu;
	public GameObject systemMSG;
	private UILabel sysMsglbl;

	public UIButton btnSetting;
	public UIButton btnUserInfo;
	public UIButton btnCharge_1;
	public UIButton btnCharge_2;
	public UIButton btnSafeBox;

	public UIButton btnStartGame;
	public UIButton btnReturn;
	
	public UILabel lblCoinCount;
	public AudioClip btn_2;

	/// <summary>
	/// Set on a start-game click and cleared in EnterGame and OnEnable, so only a room list that
	/// follows a click leads into a game.
	/// </summary>
	private bool isStartGame = false;

	private uint gameKindID = 1;
	/// <summary>
	/// The game used when no room port is known; it must match a case in EnterGame or no scene
	/// loads, and it is also written to UserInfo.gameID before the room-list request.
	/// </summary>
	private uint gameNameID = 10900400;
	
	// Use this for initialization
	void Start ()
	{
		sysMsglbl = systemMSG.transform.Find("Panel/lblMessage").GetComponent<UILabel>();
		InitUIEvent();
		GameHall.Instance.getGameCoinEvent += OnGetGameCoinCount;
		GameHall.Instance.getRoomListEvent += OnGetRoomList;
		GameHall.Instance.OnLoginSuccessEvent += InitPanelShow;
		// Assigned with = rather than +=, so it replaces any handler already held by
		// onUpdateSystemMsg; OnDestroy removes it with -=.
		GameHall.Instance.onUpdateSystemMsg = UpdateSystemMsg;
		InitAnchor();
	}

	void OnEnable()
	{
		InitPanelShow();
		isStartGame = false;
	}

	void OnDisable()
	{
		lblCoinCount.text = "0";
	}

	void OnDestroy()
	{
		GameHall.Instance.getGameCoinEvent -= OnGetGameCoinCount;
		GameHall.Instance.onUpdateSystemMsg -= UpdateSystemMsg;
		GameHall.Instance.getRoomListEvent -= OnGetRoomList;
		GameHall.Instance.OnLoginSuccessEvent -= InitPanelShow;
	}
	
	public void InitPanelShow()
	{
		// Only sex values 1 and 0 change the photo; any other value keeps the sprite already
		// shown.
		if(UserInfo.userSex == 1)
		{
			btnUserInfo.transform.FindChild("userPhoto").gameObject.GetComponent<UISprite>().spriteName="userPhoto_1";
		}
		else if(UserInfo.userSex == 0)
		{
			btnUserInfo.transform.FindChild("userPhoto").gameObject.GetComponent<UISprite>().spriteName="userPhoto_0";
		}
		btnUserInfo.transform.FindChild("lblPlayerName").gameObject.GetComponent<UILabel>().text=UserInfo.userName;
        btnUserInfo.transform.FindChild("lblPlayerID").gameObject.GetComponent<UILabel>().text="ID:" + UserInfo.userID;

		btnReturn.GetComponent<UISprite>().spriteName="btnReturn";
		btnReturn.normalSprite = "btnReturn";
	}

	public void InitAnchor()
	{
		// Copies the button's current x into both ends of its position tween, keeping each end's y
		// and setting z to 0, so the tween moves only vertically from wherever the layout placed
		// the button.
		float x=btnReturn.transform.localPosition.x;
		
		btnReturn.GetComponent<TweenPosition>().from=new Vector3(x,btnReturn.GetComponent<TweenPosition>().from.y,0);
		
		btnReturn.GetComponent<TweenPosition>().to=new Vector3(x,btnReturn.GetComponent<TweenPosition>().to.y,0);
	}
	
	void InitUIEvent()
	{
		EventDelegate.Add(btnSetting.onClick,OnBtnSettingClick);
		EventDelegate.Add(btnUserInfo.onClick,OnBtnUserInfoClick);
		EventDelegate.Add(btnCharge_1.onClick,OnBtnChargeClick);
		EventDelegate.Add(btnCharge_2.onClick,OnBtnChargeClick);
		EventDelegate.Add(btnSafeBox.onClick,OnBtnSafeBoxClick);
		EventDelegate.Add(btnStartGame.onClick,OnBtnStartGameClick);
		EventDelegate.Add(btnReturn.onClick,OnBtnReturnClick);
	}

	public void OnBtnSettingClick()
	{
		SceneLogin.Instance.PlaySound(btn_2);
		SceneLogin.Instance.dlgSetting.SetActive(true);
	}

	public void OnBtnUserInfoClick()
	{
		SceneLogin.Instance.PlaySound(btn_2);
		SceneLogin.Instance.dlgUserInfo.SetActive(true);
	}

	public void OnBtnSwitchUserClick()
	{
		SceneLogin.Instance.PlaySound(btn_2);
		GameHall.Instance.BreakConnect();
		// Both run after 0.3 s, giving the reverse tweens time to play before the game menu is
		// hidden and the main panel shown.
		Invoke("HidePanel",0.3f);
		Invoke("ShowPanel",0.3f);
		SceneLogin.Instance.PlayAnim();
		ReverseAnim();
		SceneLogin.Instance.pnlGameGrid.GetComponent<PnlGameGrid>().InvokeAnim("ReverseAnim",0);
		SceneLogin.Instance.dlgLogin.GetComponent<DlgLogin>().InvokeAnim("PlayAnim",0);
	}

	public void OnBtnChargeClick()
	{
		SceneLogin.Instance.PlaySound(btn_2);
		SceneLogin.Instance.dlgCharge.SetActive(true);
	}
	
	public void OnBtnSafeBoxClick()
	{
		SceneLogin.Instance.PlaySound(btn_2);
		SceneLogin.Instance.dlgSafeBox.SetActive(true);
		SceneLogin.Instance.dlgSafeBox.GetComponent<DlgSafeBox>().SetSendPower(UserInfo.openSendPower);
		GameHall.Instance.OpenSafeBox();
	}
	
	public void OnBtnReturnClick()
	{
		SceneLogin.Instance.PlaySound(btn_2);

		// A visible room grid means the player is one level deep, so return goes back to the game
		// grid; otherwise it breaks the connection and returns to the main panel, as switch-user
		// does.
		if(SceneLogin.Instance.pnlRoomGrid.activeSelf)
		{
			SceneLogin.Instance.PlayAnim();
			ReverseAnim();
			Invoke("PlayAnim",0.3f);
			Invoke("SwitchToGamePage",0.3f);
			SceneLogin.Instance.pnlGameGrid.SetActive(true);
			SceneLogin.Instance.pnlGameGrid.GetComponent<PnlGameGrid>().InvokeAnim("PlayAnim",0.3f);
			SceneLogin.Instance.pnlRoomGrid.GetComponent<PnlRoomGrid>().InvokeAnim("ReverseAnim",0);
			SceneLogin.Instance.pnlRoomGrid.GetComponent<PnlRoomGrid>().InvokeAnim("Hide",0.3f);
		}
		else
		{
			GameHall.Instance.BreakConnect();
			Invoke("HidePanel",0.3f);
			Invoke("ShowPanel",0.3f);
			SceneLogin.Instance.PlayAnim();
			ReverseAnim();
			SceneLogin.Instance.pnlGameGrid.GetComponent<PnlGameGrid>().InvokeAnim("ReverseAnim",0);
			SceneLogin.Instance.dlgLogin.GetComponent<DlgLogin>().InvokeAnim("PlayAnim",0.3f);
		}
	}
	
	void ShowPanel()
	{
		SceneLogin.Instance.pnlMain.SetActive(true);
	}

	void HidePanel()
	{
		SceneLogin.Instance.pnlGameMenu.SetActive(false);
	}
	
	public void OnBtnStartGameClick()
	{
		SceneLogin.Instance.PlaySound(btn_2);
		isStartGame = true;
		// A positive roomPort means a room is already known, so the room list is skipped and
		// gameNameID is taken from UserInfo.gameID.
		if(UserInfo.roomPort > 0)
		{
			gameNameID=UserInfo.gameID;
			EnterGame();
		}
		else
		{
			UserInfo.gameID = gameNameID;
			// The coin reply arrives through getGameCoinEvent and fills lblCoinCount.
			GameHall.Instance.GetRoomList(gameKindID,gameNameID);
			GameHall.Instance.GetGameCoin();
		}
		SceneLogin.Instance.tipConnect.SetActive(true);
		SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在获取房间列表...");
	}
	
	public void OnGetGameCoinCount(int coinCount)
	{
		// The label is filled from the UserInfo field for the selected game, not from coinCount; a
		// gameSelected value without a case leaves it unchanged.
		switch(UserInfo.gameSelected)
		{
		case Game.NiuNiu2:
			lblCoinCount.text=UserInfo.userCoinInLiangRenNiuNiu.ToString();
			break;
		case Game.NiuNiu4:
			lblCoinCount.text=UserInfo.userCoinInSiRenNiuNiu.ToString();
			break;
		case Game.NiuNiuTongBi:
			lblCoinCount.text=UserInfo.userCoinInTongBiNiuNiu.ToString();
			break;
		case Game.FishGame:
			lblCoinCount.text=UserInfo.userCoinFishGame.ToString();
			break;
		}
	}

	public void OnGetRoomList(MSG_GP_R_RoomListInfo pro)
	{
		// Only the first room in the list is used.
		if(isStartGame)
		{
			SceneLogin.Instance.tipConnect.SetActive(false);

			// netChar is put in front of the service IP as received.
			UserInfo.roomIP=UserInfo.netChar + pro.list[0].szServiceIP;
			UserInfo.roomID=pro.list[0].uRoomID;
			UserInfo.roomPort=pro.list[0].uServicePort;

			EnterGame();
		}
	}

	void EnterGame()
	{
		isStartGame=false;

		// An ID with no case leaves gameSelected unchanged and loads no scene, although
		// isStartGame has already been cleared.
		switch(gameNameID)
		{
		case 10900200:
			UserInfo.gameSelected=Game.NiuNiu2;
			Application.LoadLevel("SceneNiuNiu2");
			break;
		case 10900400:
			UserInfo.gameSelected=Game.NiuNiu4;
			Application.LoadLevel("SceneNiuNiu4");
			break;	
		case 10900600:
			UserInfo.gameSelected=Game.NiuNiuTongBi;
			Application.LoadLevel("SceneNiuNiuTongBi");
			break;
		case 70601800:
			UserInfo.gameSelected=Game.FishGame;
			Application.LoadLevel("SceneFishGame");
			break;
		}
	}

	public void SwitchToGamePage()
	{
		lblCoinCount.gameObject.SetActive(false);
		btnCharge_1.gameObject.SetActive(true);
		btnCharge_2.gameObject.SetActive(false);
		btnSafeBox.gameObject.SetActive(false);
		btnStartGame.gameObject.SetActive(true);
		btnReturn.GetComponent<UISprite>().spriteName="btnReturn";
		btnReturn.normalSprite = "btnReturn";
	}
	
	public void SwitchToRoomPage()
	{
		lblCoinCount.gameObject.SetActive(true);
		btnCharge_1.gameObject.SetActive(false);
		btnCharge_2.gameObject.SetActive(true);
		btnSafeBox.gameObject.SetActive(true);
		btnStartGame.gameObject.SetActive(false);
		btnReturn.GetComponent<UISprite>().spriteName="btnReturn_5";
		btnReturn.normalSprite = "btnReturn_5";
	}
	
	/// <summary>
	/// Lets other panels schedule methods such as SwitchToRoomPage by name after a delay.
	/// </summary>
	public void InvokeMethod(string methodStr,float time)
	{
		Invoke(methodStr,time);
	}
	
	public void PlayAnim()
	{
		bgMenu.GetComponent<TweenPosition>().PlayForward();
		systemMSG.GetComponent<TweenPosition>().PlayForward();
		btnReturn.gameObject.GetComponent<TweenPosition>().PlayForward();
	}

	public void ReverseAnim()
	{
		bgMenu.GetComponent<TweenPosition>().PlayReverse();
		systemMSG.GetComponent<TweenPosition>().PlayReverse();
		btnReturn.gameObject.GetComponent<TweenPosition>().PlayReverse();
	}

	public void ResetAnim()
	{
		bgMenu.GetComponent<TweenPosition>().ResetToBeginning();
		systemMSG.GetComponent<TweenPosition>().ResetToBeginning();
		btnReturn.GetComponent<TweenPosition>().ResetToBeginning();
	}
	
	public void UpdateSystemMsg(string msg)
	{
		sysMsglbl.text = msg;
	}
}
