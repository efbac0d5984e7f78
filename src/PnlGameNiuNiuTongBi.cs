/*
 * Drives the table panel for a six-seat NiuNiu TongBi game. It turns GameBase and GameNiuNiuTongBi
 * network events into seat panels, cards, bet labels, results and button states, and turns button
 * presses back into requests. Seats come from the server as absolute stations, and the panel maps
 * each one to a view slot where slot 0 is always the local player. The view slot is (station + 6 -
 * UserInfo.chairID) % 6, and the reverse is (UserInfo.chairID + slot) % 6. The isCol auto mode and
 * mState decide which delayed Invoke (auto ready or auto show-down) gets scheduled. The
 * AgreeTimeOut Invoke stands the player up if they have not readied in time.
 */
using UnityEngine;
using cyteLix.Net.protcol;
using DG.Tweening;
using System.Collections.Generic;

public class PnlGameNiuNiuTongBi : MonoBehaviour
{
	#region 定义

	public Color colorWinTop;
	public Color colorWinBottom;
	public Color colorLostTop;
	public Color colorLostBottom;

	public GameObject timeCount;
	/// <summary>
	/// Each GameObject array here has six entries indexed by view slot, with slot 0 the local
	/// player. The private bool arrays below are indexed by absolute station instead, so every
	/// cross lookup goes through the modulo-6 seat mapping.
	/// </summary>
	public GameObject[] userInfo;
	public GameObject[] sptPrepareFlag;
	public GameObject[] lblBetCount;
	public GameObject[] card;
	public GameObject[] lblResult;
	public GameObject[] showCardFlag;
	public GameObject[] effect;

	public UIButton btnStart;
	public UIButton btnSwitchDesk;
	public UIButton btnShowDown;
	public UIButton btnCol;
	public UIButton btnUnCol;

	public UILabel lblGameTip;

	public AudioClip audioBtn_1;
	public AudioClip audioBtn_2;
	public AudioClip audioWin;
	public AudioClip audioLost;
	public AudioClip audioStartGame;
	public AudioClip audioBet;
	public AudioClip audioSendCard;
	public AudioClip audioGetHog;

	/// <summary>
	/// 游戏开始需要提供的固定准备的筹码
	/// </summary>
	private int betCount;
	/// <summary>
	/// 座冲状态
	/// </summary>
	private bool isCol;
	/// <summary>
	/// 游戏开始
	/// </summary>
	private bool isInGame;
	/// <summary>
	/// 接收牌
	/// </summary>
	private bool isReceiveCard;
	/// <summary>
	/// 游戏状态机
	/// </summary>
	private GameState_TB mState;
	/// <summary>
	/// 玩家列表
	/// </summary>
	private int[] userID = new int[6];
	/// <summary>
	/// 玩家牌值
	/// </summary>
	private byte[,] cardsValue = new byte[6, 5];
	/// <summary>
	/// 玩家是否参与游戏
	/// </summary>
	private bool[] isPlayerInGame = new bool[6];
	/// <summary>
	/// 玩家是否包赢
	/// </summary>
	private bool[] isPlayerCol = new bool[6];
	/// <summary>
	/// 玩家是否摊牌
	/// </summary>
	private bool[] isPlayerShowCard = new bool[6];

	#endregion

	#region 初始化牌桌界面

	/// <summary>
	/// UI listeners are wired before network listeners, so the buttons already have handlers when
	/// the first network callback arrives.
	/// </summary>
	void Start()
	{
		//初始化UI
		InitUIEvent();
		//初始化网络事件
		InitNetEvent_1();
	}

	void OnDestroy()
	{
		GameHall.Instance.getGameCoinEvent -= OnGetGameCoin;
	}

	void InitUIEvent()
	{
		EventDelegate.Add(btnStart.onClick, OnBtnStartClick);
		EventDelegate.Add(btnSwitchDesk.onClick, OnBtnSwitchDeskClick);
		EventDelegate.Add(btnShowDown.onClick, OnBtnShowCardClick);
		EventDelegate.Add(btnCol.onClick, OnBtnColClick);
		EventDelegate.Add(btnUnCol.onClick, OnBtnUnColClick);
	}

	#endregion

	#region UI按钮事件

	/// <summary>
	/// 开始按钮，单方面准备
	/// </summary>
	public void OnBtnStartClick()
	{
		// This sends the ready request first. The UI then hides the round buttons and waits for
		// the agree callbacks to show the prepare flag. The method also runs as a delayed Invoke
		// when auto mode is on.
		GameBase.Instance.UserAgree();

		btnStart.gameObject.SetActive(false);
		btnSwitchDesk.gameObject.SetActive(false);
		btnShowDown.gameObject.SetActive(false);

		// In auto mode the col button stays hidden and the uncol button is clickable and animated
		// in. Otherwise the col button is shown and the uncol button is disabled and animated out.
		// The same block is repeated in every handler that resets the buttons.
		if (isCol)
		{
			btnCol.gameObject.SetActive(false);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
		}
		else
		{
			btnCol.gameObject.SetActive(true);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
		}

		// This clears the previous round's cards, result labels and win effects before the next
		// round starts.
		HideOnGameOver();

		// The click sound plays only when the press is manual, so automatic presses in auto mode
		// stay silent.
		if (isCol == false)
			SceneNiuNiuTongBi.Instance.PlaySound(audioBtn_2);

		// If the player pressed ready by hand before the scheduled auto press, cancelling here
		// stops a second ready from firing.
		if (IsInvoking("OnBtnStartClick"))
			CancelInvoke("OnBtnStartClick");

		// Readying in time cancels the 15-second timeout that would otherwise stand the player up.
		if (IsInvoking("AgreeTimeOut"))
			CancelInvoke("AgreeTimeOut");
	}

	/// <summary>
	/// 换桌按钮
	/// </summary>
	public void OnBtnSwitchDeskClick()
	{
		GameBase.Instance.SwitchDesk();

		SceneNiuNiuTongBi.Instance.PlaySound(audioBtn_2);
	}

	/// <summary>
	/// 发送摊牌请求
	/// </summary>
	public void OnBtnShowCardClick()
	{
		// This resets the buttons the same way a ready press does, so the show-down button cannot
		// be pressed twice.
		btnStart.gameObject.SetActive(false);
		btnSwitchDesk.gameObject.SetActive(false);
		btnShowDown.gameObject.SetActive(false);

		if (isCol)
		{
			btnCol.gameObject.SetActive(false);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
		}
		else
		{
			btnCol.gameObject.SetActive(true);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
		}

		// cardHasNiu, result and isHasNiu are read from the local card view and depend on
		// FigureCard having run on it. ShowGetCardPage and the reconnect handlers call FigureCard
		// before this button is shown.
		int c1 = card[0].GetComponent<CardNiuNiuTongBi>().cardHasNiu[0];
		int c2 = card[0].GetComponent<CardNiuNiuTongBi>().cardHasNiu[1];
		int c3 = card[0].GetComponent<CardNiuNiuTongBi>().cardHasNiu[2];
		int result = card[0].GetComponent<CardNiuNiuTongBi>().result;

		// With a niu, the three chosen card values and the result go both to the network layer and
		// to the local card view. Without one, every value is sent as 0.
		if (card[0].GetComponent<CardNiuNiuTongBi>().isHasNiu)
		{
			GameNiuNiuTongBi.Instance.ShowCard(c1, c2, c3, result);
			// The gender flag comes from the user list entry for slot 0's user id. The final true
			// separates this local show-down from the false used for other seats at game over.
			card[0].GetComponent<CardNiuNiuTongBi>().ShowCard(c1, c2, c3, result, GameBase.Instance.userlist[userID[0]].bBoy, true);
		}
		else
		{
			GameNiuNiuTongBi.Instance.ShowCard(0, 0, 0, 0);
			card[0].GetComponent<CardNiuNiuTongBi>().ShowCard(0, 0, 0, 0, GameBase.Instance.userlist[userID[0]].bBoy, true);
		}

		// As with the ready button, only a manual press plays the sound.
		if (isCol == false)
			SceneNiuNiuTongBi.Instance.PlaySound(audioBtn_2);

		// This cancels a pending auto show-down so that a manual press is not followed by a second
		// request.
		if (IsInvoking("OnBtnShowCardClick"))
			CancelInvoke("OnBtnShowCardClick");
	}

	/// <summary>
	/// 发送包赢请求
	/// </summary>
	public void OnBtnColClick()
	{
		// The button is hidden at once, but isCol stays false until the server confirms through
		// OnCol.
		btnCol.gameObject.SetActive(false);
		GameNiuNiuTongBi.Instance.Collocation(true);

		SceneNiuNiuTongBi.Instance.PlaySound(audioBtn_1);
	}

	/// <summary>
	/// 发送取消包赢请求
	/// </summary>
	public void OnBtnUnColClick()
	{
		// isCol is cleared locally right away, before the server's confirmation. Any auto action
		// scheduled later sees manual mode straight away.
		isCol = false;
		btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
		btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
		GameNiuNiuTongBi.Instance.Collocation(false);

		SceneNiuNiuTongBi.Instance.PlaySound(audioBtn_1);
	}

	#endregion

	#region UI网络事件

	/// <summary>
	/// Every server-driven change to the table enters this panel through these subscriptions. The
	/// last five are the snapshot handlers used after a reconnect.
	/// </summary>
	void InitNetEvent_1()
	{
		GameHall.Instance.getGameCoinEvent += OnGetGameCoin;

		GameBase.Instance.loginGameSuccessEvent += OnLoginGameSuccess;
		GameBase.Instance.loginGameFailEvent += OnLoginGameFail;
		GameBase.Instance.getSeatMSGFailEvent += OnGetSeatMSGFail;

		GameBase.Instance.mUserSitEvent += OnUserSeat;
		GameBase.Instance.otherUserSitEvent += OnOtherUserSeat;
		GameBase.Instance.mUserStandEvent += OnUserStand;
		GameBase.Instance.otherUserStandEvent += OnOtherUserStand;

		GameBase.Instance.userAgreeEvent += OnUserAgree;
		GameBase.Instance.otherUserAgreeEvent += OnOtherAgree;

		GameNiuNiuTongBi.Instance.startGameEvent += OnStartGame;
		GameNiuNiuTongBi.Instance.getCardEvent += OnGetCard;
		GameNiuNiuTongBi.Instance.showCardEvent += OnShowCard;
		GameNiuNiuTongBi.Instance.gameOverEvent += OnGameOver;

		GameNiuNiuTongBi.Instance.onColEvent += OnCol;

		GameNiuNiuTongBi.Instance.refreshUserInfoEvent += RefreshUserInfo;

		GameNiuNiuTongBi.Instance.receiveGameStatueEvent += OnReceiveGameStatus;
		GameNiuNiuTongBi.Instance.waitForUserAgreeEvent += OnWaitUserAgree;
		GameNiuNiuTongBi.Instance.onSendCardEvent += OnSendCard;
		GameNiuNiuTongBi.Instance.waitForShowCardStatusEvent += OnWaitForShowCard;
		GameNiuNiuTongBi.Instance.waitForNewGameEvent += OnWaitForNewGame;
	}

	/// <summary>
	/// The local seat's panel is filled from the static UserInfo values, not from the GameBase user
	/// list.
	/// </summary>
	public void OnLoginGameSuccess()
	{
		if (userInfo[0])
			userInfo[0].GetComponent<PnlUserInfo>().RefreshUserInfo(UserInfo.GetUserPhotoName(), UserInfo.userName, UserInfo.userCoinInTongBiNiuNiu);
	}

	public void OnLoginGameFail(string str)
	{

	}

	public void OnGetGameCoin(int coinCount)
	{
		if (userInfo[0])
			userInfo[0].GetComponent<PnlUserInfo>().RefreshUserInfo(UserInfo.GetUserPhotoName(), UserInfo.userName, UserInfo.userCoinInTongBiNiuNiu);
	}

	public void OnGetSeatMSGFail(string str, bool flag)
	{
		// A failure tip is shown only while the quit tip is closed. A true flag means not enough
		// coins; otherwise the server text is shown in the message tip.
		if (SceneNiuNiuTongBi.Instance.tipQuit.activeSelf == false)
		{
			if (flag)
			{
				//身上的金币不足 
				SceneNiuNiuTongBi.Instance.tipCoin.SetActive(true);
			}
			else
			{
				//其他验证失败，提示并退出游戏
				SceneNiuNiuTongBi.Instance.tipMsg.SetActive(true);
				SceneNiuNiuTongBi.Instance.tipMsg.GetComponent<TipMSGNiuNiuTongBi>().InitShow(str);
			}
		}

		// The connecting tip is hidden whether or not a failure tip was shown.
		SceneNiuNiuTongBi.Instance.tipConnect.SetActive(false);
	}

	public void OnUserSeat(int _userID)
	{
		SceneNiuNiuTongBi.Instance.tipConnect.SetActive(false);
	}

	public void OnOtherUserSeat(int _userID)
	{
		// The loop starts at 1 because slot 0 is reserved for the local player. For example, with
		// chairID 4 and a newcomer at station 1, (1 + 6 - 4) % 6 = 3 fills slot 3.
		for (int i = 1; i < 6; i++)
		{
			if (i == (GameBase.Instance.userlist[_userID].bDeskStation + 6 - UserInfo.chairID) % 6)
			{
				userID[i] = _userID;
				userInfo[i].SetActive(true);
				userInfo[i].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + GameBase.Instance.userlist[_userID].bBoy, GameBase.Instance.userlist[_userID].nickName, GameBase.Instance.userlist[_userID].i64Money);
				// Someone who sits down while a round is running is not part of that round.
				// Otherwise they are counted as in the game until OnStartGame overwrites the
				// flags.
				if (isInGame)
					isPlayerInGame[GameBase.Instance.userlist[_userID].bDeskStation] = false;
				else
					isPlayerInGame[GameBase.Instance.userlist[_userID].bDeskStation] = true;
			}
		}
		SceneNiuNiuTongBi.Instance.tipConnect.SetActive(false);
	}

	public void OnUserStand(int chairID)
	{
		//置用户列表
		for (int i = 0; i < 6; i++)
		{
			// Slot 0's info panel is kept because it belongs to the local player. All other slots
			// are hidden and their user ids reset to 0.
			if (i >= 1)
			{
				userInfo[i].SetActive(false);
				userID[i] = 0;
			}

			effect[i].SetActive(false);
			sptPrepareFlag[i].SetActive(false);
			lblResult[i].SetActive(false);
			card[i].SetActive(false);
			lblBetCount[i].SetActive(false);
			showCardFlag[i].SetActive(false);
			isPlayerInGame[i] = false;
			isPlayerCol[i] = false;
			isPlayerShowCard[i] = false;
		}

		// isCol is cleared just above, so the branch below always takes the non-auto path and
		// shows the col button.
		isInGame = false;
		isCol = false;

		btnStart.gameObject.SetActive(false);
		btnSwitchDesk.gameObject.SetActive(false);
		btnShowDown.gameObject.SetActive(false);

		if (isCol)
		{
			btnCol.gameObject.SetActive(false);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
		}
		else
		{
			btnCol.gameObject.SetActive(true);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
		}

		timeCount.SetActive(false);

		// Standing up cancels the agree timeout and both auto actions, so none of them fires after
		// the player has left the seat.
		if (IsInvoking("AgreeTimeOut"))
			CancelInvoke("AgreeTimeOut");

		CancelInvoke("OnBtnStartClick");
		CancelInvoke("OnBtnShowCardClick");

	}

	/// <summary>
	/// chairID is an absolute station. The view slot is computed for the panels, while the state
	/// flags are cleared by station.
	/// </summary>
	public void OnOtherUserStand(int chairID)
	{
		//置用户列表
		userInfo[(chairID + 6 - UserInfo.chairID) % 6].SetActive(false);
		sptPrepareFlag[(chairID + 6 - UserInfo.chairID) % 6].SetActive(false);
		isPlayerInGame[chairID] = false;
		isPlayerCol[chairID] = false;
		isPlayerShowCard[chairID] = false;

		userID[(chairID + 6 - UserInfo.chairID) % 6] = 0;
	}

	public void OnUserAgree(int chairID)
	{
		// The chairID argument is not used; the local station is taken from UserInfo.chairID.
		isPlayerInGame[UserInfo.chairID] = true;
		// Prepare flags are shown only before cards are dealt. isReceiveCard is true from
		// ShowGetCardPage until OnGameOver.
		if (isReceiveCard == false)
			sptPrepareFlag[0].SetActive(true);
	}

	public void OnOtherAgree(int chairID)
	{
		// A late agree message during a dealt hand still marks the station as in the game but
		// shows no flag.
		if (isReceiveCard == false)
			sptPrepareFlag[(chairID + 6 - UserInfo.chairID) % 6].SetActive(true);
		isPlayerInGame[chairID] = true;
	}

	public void OnStartGame(MSG_GR_R_TB_StartGame pro)
	{
		for (int i = 0; i < 6; i++)
		{
			// The server sends one byte per station, and any non-zero value means that station
			// plays this round.
			if (pro.bIsInGame[i] == 0)
				isPlayerInGame[i] = false;
			else
				isPlayerInGame[i] = true;
		}

		lblGameTip.gameObject.SetActive(false);
		// isInGame from here on makes newcomers in OnOtherUserSeat count as not playing this
		// round.
		isInGame = true;
	}

	public void OnGetCard(MSG_GR_R_TB_GetCard pro)
	{
		//获取牌值
		cardsValue = pro.byUCard;

		// The cards are stored now, but they are shown after a 1-second delay. mState switches at
		// once, so an auto-mode toggle in that second schedules a show-down.
		Invoke("ShowGetCardPage", 1f);
		mState = GameState_TB.WaitForShowCard;

		// In auto mode the show-down is pressed after 3 seconds, which is 2 seconds after the
		// cards appear.
		if (isCol)
		{
			Invoke("OnBtnShowCardClick", 3);
		}
	}

	/// <summary>
	/// 显示摸牌界面
	/// </summary>
	void ShowGetCardPage()
	{
		// Setting this stops later agree messages from showing prepare flags over the dealt hand.
		isReceiveCard = true;

		//牌
		for (int i = 0; i < 6; i++)
		{
			// Slot i reads row (chairID + i) % 6 of the station-indexed card table. For example,
			// with chairID 2, slot 5 shows station 1.
			if (isPlayerInGame[(UserInfo.chairID + i) % 6])
			{
				card[i].SetActive(true);
				for (int j = 0; j < 5; j++)
					card[i].GetComponent<CardNiuNiuTongBi>().cardName[j] = cardsValue[(UserInfo.chairID + i) % 6, j];
				// Only the local hand is initialised and evaluated here. That sets the niu data
				// that OnBtnShowCardClick sends.
				if (i == 0)
				{
					card[i].GetComponent<CardNiuNiuTongBi>().InitCardShow();
					card[i].GetComponent<CardNiuNiuTongBi>().FigureCard();
				}
			}
		}

		// All prepare flags are hidden. Each playing seat gets a bet label with betCount, which is
		// set only by the reconnect snapshot handlers.
		for (int i = 0; i < 6; i++)
		{
			sptPrepareFlag[i].SetActive(false);
			if (isPlayerInGame[(UserInfo.chairID + i) % 6])
			{
				lblBetCount[i].SetActive(true);
				lblBetCount[i].GetComponent<UILabel>().text = betCount.ToString();
			}
		}

		btnStart.gameObject.SetActive(false);
		btnSwitchDesk.gameObject.SetActive(false);
		btnShowDown.gameObject.SetActive(true);

		if (isCol)
		{
			btnCol.gameObject.SetActive(false);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
		}
		else
		{
			btnCol.gameObject.SetActive(true);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
		}

		SceneNiuNiuTongBi.Instance.PlaySound(audioSendCard);

		// Turning the timer off and on again restarts it before InitTimeCount starts the 26-step
		// show-down countdown.
		timeCount.SetActive(false);
		timeCount.SetActive(true);
		timeCount.GetComponent<TimeCount>().InitTimeCount(26, 0.05f);
	}

	/// <summary>
	/// pro.byStaiton is an absolute station mapped to its view slot for the shown-card marker.
	/// </summary>
	public void OnShowCard(MSG_GR_RS_TB_ShowCard pro)
	{
		//摊牌动画
		showCardFlag[(pro.byStaiton + 6 - UserInfo.chairID) % 6].SetActive(true);
	}

	public void OnGameOver(MSG_GR_R_TB_OnGameOver pro)
	{
		// The round's markers and bet labels are cleared on every seat before results are drawn.
		for (int i = 0; i < 6; i++)
		{
			showCardFlag[i].SetActive(false);
			sptPrepareFlag[i].SetActive(false);
			lblBetCount[i].SetActive(false);
		}

		// The loop starts at 1 because the local hand already shows its cards. Each other playing
		// seat is filled from the final card table and shown with its down cards and card shape.
		for (int i = 1; i < card.Length; i++)
		{
			if (isPlayerInGame[(UserInfo.chairID + i) % 6])
			{
				for (int j = 0; j < 5; j++)
					card[i].GetComponent<CardNiuNiuTongBi>().cardName[j] = pro.byUCard[(UserInfo.chairID + i) % 6, j];
				card[i].GetComponent<CardNiuNiuTongBi>().InitCardShow();
				card[i].GetComponent<CardNiuNiuTongBi>().ShowCard(pro.byDownCard[((UserInfo.chairID + i) % 6), 0], pro.byDownCard[((UserInfo.chairID + i) % 6), 1], pro.byDownCard[((UserInfo.chairID + i) % 6), 2], pro.iCardShape[(UserInfo.chairID + i) % 6], GameBase.Instance.userlist[userID[i]].bBoy, false);
			}
		}

		for (int i = 0; i < 6; i++)
		{
			if (isPlayerInGame[(UserInfo.chairID + i) % 6])
			{
				lblResult[i].SetActive(true);
				// A positive amount gets a '+' prefix, the win sprite and the effect, so 120 shows
				// "+120". Zero and negative amounts use their own text and the lost sprite, so -50
				// shows "-50" and 0 shows "0".
				if (pro.iMoney[(UserInfo.chairID + i) % 6] > 0)
				{
					lblResult[i].GetComponent<UILabel>().text = "+" + pro.iMoney[(UserInfo.chairID + i) % 6];
					lblResult[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "result_TB_win";
					effect[i].SetActive(true);
				}
				else
				{
					lblResult[i].GetComponent<UILabel>().text = pro.iMoney[(UserInfo.chairID + i) % 6].ToString();
					lblResult[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "result_TB_lost";
					effect[i].SetActive(false);
				}
				// Only the local seat's result chooses the win or lose sound.
				if (i == 0)
				{
					if (pro.iMoney[(UserInfo.chairID + i) % 6] > 0)
					{
						SceneNiuNiuTongBi.Instance.PlaySound(audioWin);
					}
					else
					{
						SceneNiuNiuTongBi.Instance.PlaySound(audioLost);
					}
				}
			}
		}

		btnStart.gameObject.SetActive(true);
		btnSwitchDesk.gameObject.SetActive(true);
		btnShowDown.gameObject.SetActive(false);

		if (isCol)
		{
			btnCol.gameObject.SetActive(false);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
		}
		else
		{
			btnCol.gameObject.SetActive(true);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
		}

		// Going back to WaitForAgree makes a later auto-mode toggle schedule a ready instead of a
		// show-down.
		mState = GameState_TB.WaitForAgree;
		UserInfo.isContinueOnBreak = false;

		// In auto mode the next ready is pressed after 4 seconds, before the 15-second timeout
		// below.
		if (isCol)
		{
			Invoke("OnBtnStartClick", 4);
		}

		// Both flags are reset so that agree messages show prepare flags again and newcomers count
		// as players.
		isReceiveCard = false;
		isInGame = false;

		// The countdown starts with the same 15 used as the AgreeTimeOut delay.
		timeCount.SetActive(true);
		timeCount.GetComponent<TimeCount>().InitTimeCount(15, 0.05f);

		// Any earlier timeout is cancelled first, so only one pending timeout exists per round.
		if (IsInvoking("AgreeTimeOut"))
			CancelInvoke("AgreeTimeOut");
		Invoke("AgreeTimeOut", 15);
	}

	/// <summary>
	/// 刷新玩家的信息，金币不足时，踢出游戏
	/// </summary>
	/// <param name="_userID"></param>
	/// <param name="_coinCount"></param>
	public void RefreshUserInfo(int _userID, long _coinCount)
	{
		// Every view slot whose stored user id matches is refreshed from the GameBase user list
		// entry for that id.
		for (int i = 0; i < userID.Length; i++)
		{
			if (userID[i] == _userID)
			{
				userInfo[i].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + GameBase.Instance.userlist[_userID].bBoy, GameBase.Instance.userlist[_userID].nickName, GameBase.Instance.userlist[_userID].i64Money);
			}
		}

		// This check uses the local player's coins, whatever user was refreshed. Below the room
		// limit, the player is stood up and the leftover round display is hidden after 6 seconds.
		if (UserInfo.userCoinInTongBiNiuNiu < UserInfo.roomCoinLimit)
		{
			//游戏结束 之后 踢出游戏
			Invoke("HideOnGameOver", 6);
			// Standing is requested at once, while the delayed hide lets the final results stay
			// visible for 6 seconds.
			GameBase.Instance.UserStand();

			if (SceneNiuNiuTongBi.Instance.tipMsg.activeSelf)
				SceneNiuNiuTongBi.Instance.tipMsg.SetActive(false);

			// The coin tip is skipped while the charge dialog is open, and any message tip is
			// closed first so the two do not overlap.
			if (SceneNiuNiuTongBi.Instance.dlgCharge.activeSelf == false)
				SceneNiuNiuTongBi.Instance.tipCoin.SetActive(true);
		}

		SceneNiuNiuTongBi.Instance.tipConnect.SetActive(false);
	}

	/// <summary>
	/// 包赢结果
	/// </summary>
	/// <param name="pro"></param>
	public void OnCol(MSG_GR_RS_TB_Col pro)
	{
		// A bAutoCard of 0 means auto-play was switched off for that station. For the local
		// station any pending auto ready or auto show-down is then cancelled.
		if (pro.bAutoCard == 0)
		{
			// The hog marker on that seat's panel follows the station's auto state, for other
			// players as well as the local one.
			userInfo[(pro.bDeskStation + 6 - UserInfo.chairID) % 6].GetComponent<PnlUserInfo>().RefreshIsHog(false);
			isPlayerCol[pro.bDeskStation] = false;

			// Only a message for the local station changes isCol and the buttons. For other
			// stations only the marker and isPlayerCol change.
			if (pro.bDeskStation == UserInfo.chairID)
			{
				isCol = false;
				btnCol.gameObject.SetActive(true);

				if (IsInvoking("OnBtnStartClick"))
					CancelInvoke("OnBtnStartClick");

				if (IsInvoking("OnBtnShowCardClick"))
					CancelInvoke("OnBtnShowCardClick");
			}
		}
		else
		{
			userInfo[(pro.bDeskStation + 6 - UserInfo.chairID) % 6].GetComponent<PnlUserInfo>().RefreshIsHog(true);
			isPlayerCol[pro.bDeskStation] = true;

			if (pro.bDeskStation == UserInfo.chairID)
			{
				isCol = true;
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();

				// The delayed action follows the current phase. WaitForAgree schedules a ready and
				// WaitForShowCard schedules a show-down, each after 1 second, and any other state
				// schedules nothing.
				switch (mState)
				{
					case GameState_TB.WaitForAgree:
						{
							Invoke("OnBtnStartClick", 1);
						}
						break;
					case GameState_TB.WaitForShowCard:
						{
							Invoke("OnBtnShowCardClick", 1);
						}
						break;

				}
			}
		}
	}

	/// <summary>
	/// 隐藏上轮游戏剩余状态
	/// </summary>
	void HideOnGameOver()
	{
		// This is called at ready time and 6 seconds after a low-coin stand-up. Only cards,
		// results and effects are hidden, while seat panels stay.
		for (int i = 0; i < 6; i++)
		{
			card[i].SetActive(false);
			lblResult[i].SetActive(false);
			effect[i].SetActive(false);
		}
	}

	#endregion

	#region 断线重连

	/// <summary>
	/// 不处理
	/// </summary>
	/// <param name="pro"></param>
	public void OnReceiveGameStatus(MSG_GR_R_TB_ReceiveGameStatus pro)
	{

	}

	/// <summary>
	/// 等待开始状态
	/// </summary>
	/// <param name="pro"></param>
	public void OnWaitUserAgree(MSG_GR_R_TB_WaitAgreeStatus pro)
	{
		// The snapshot carries one byte per station for playing, shown-card and auto state, and
		// each is copied into the matching station-indexed bool array.
		for (int i = 0; i < isPlayerInGame.Length; i++)
		{
			if (pro.bData.bIsInGame[i] == 0)
				isPlayerInGame[i] = false;
			else
				isPlayerInGame[i] = true;
		}
		for (int i = 0; i < isPlayerShowCard.Length; i++)
		{
			if (pro.bData.bHaveBaiPai[i] == 0)
				isPlayerShowCard[i] = false;
			else
				isPlayerShowCard[i] = true;
		}
		for (int i = 0; i < isPlayerCol.Length; i++)
		{
			if (pro.bData.bIsAuto[i] == 0)
				isPlayerCol[i] = false;
			else
				isPlayerCol[i] = true;
		}

		// The base bet is taken from the snapshot here, because betCount is not set anywhere else.
		betCount = pro.initData.iBaseNote;

		isInGame = false;

		// Every known user is scanned, but only those at the local desk are placed. Each one is
		// matched to the slot whose station equals its bDeskStation.
		Dictionary<int, UserInfoStruct>.ValueCollection vc = GameBase.Instance.userlist.Values;
		foreach (UserInfoStruct db in vc)
		{
			if (db.bDeskNO == UserInfo.deskID)
			{
				for (int i = 0; i < 6; i++)
				{
					if (db.bDeskStation == (UserInfo.chairID + i) % 6)
					{
						userID[i] = db.dwUserID;
						userInfo[i].SetActive(true);
						userInfo[i].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + db.bBoy, db.nickName, db.i64Money);
						// A user already in the agreed state gets the prepare flag restored.
						if (db.bUserState == UserState.USER_ARGEE)
						{
							sptPrepareFlag[i].SetActive(true);
						}
						if (isPlayerCol[(UserInfo.chairID + i) % 6])
						{
							userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(true);
						}
					}
				}
			}
		}

		// In this waiting phase ready and switch-desk are offered, and show-down is hidden.
		btnStart.gameObject.SetActive(true);
		btnSwitchDesk.gameObject.SetActive(true);
		btnShowDown.gameObject.SetActive(false);

		if (isCol)
		{
			btnCol.gameObject.SetActive(false);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
		}
		else
		{
			btnCol.gameObject.SetActive(true);
			btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
			btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
		}

		// Marking WaitForAgree lets a later auto-mode toggle in OnCol schedule a ready.
		mState = GameState_TB.WaitForAgree;

		// If auto mode is already on, the ready fires after 1.5 seconds, well inside the 15-second
		// timeout.
		if (isCol)
		{
			Invoke("OnBtnStartClick", 1.5f);
		}

		// The countdown uses the same 15 as the AgreeTimeOut delay below, and any earlier timeout
		// is replaced.
		timeCount.SetActive(true);
		timeCount.GetComponent<TimeCount>().InitTimeCount(15, 0.05f);

		if (IsInvoking("AgreeTimeOut"))
			CancelInvoke("AgreeTimeOut");
		Invoke("AgreeTimeOut", 15);

		SceneNiuNiuTongBi.Instance.tipConnect.SetActive(false);
	}

	/// <summary>
	/// 发牌状态
	/// </summary>
	/// <param name="pro"></param>
	public void OnSendCard(MSG_GR_R_TB_OnShowCard pro)
	{
		// The flags are restored the same way as in the waiting snapshot. Here isInGame is set
		// true because a hand is being dealt.
		for (int i = 0; i < isPlayerInGame.Length; i++)
		{
			if (pro.bData.bIsInGame[i] == 0)
				isPlayerInGame[i] = false;
			else
				isPlayerInGame[i] = true;
		}
		for (int i = 0; i < isPlayerShowCard.Length; i++)
		{
			if (pro.bData.bHaveBaiPai[i] == 0)
				isPlayerShowCard[i] = false;
			else
				isPlayerShowCard[i] = true;
		}
		for (int i = 0; i < isPlayerCol.Length; i++)
		{
			if (pro.bData.bIsAuto[i] == 0)
				isPlayerCol[i] = false;
			else
				isPlayerCol[i] = true;
		}


		// Bet labels for playing seats show this base bet.
		betCount = pro.initData.iBaseNote;

		isInGame = true;

		Dictionary<int, UserInfoStruct>.ValueCollection vc = GameBase.Instance.userlist.Values;
		foreach (UserInfoStruct db in vc)
		{
			if (db.bDeskNO == UserInfo.deskID)
			{
				for (int i = 0; i < 6; i++)
				{
					if (db.bDeskStation == (UserInfo.chairID + i) % 6)
					{
						userID[i] = db.dwUserID;
						userInfo[i].SetActive(true);
						userInfo[i].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + db.bBoy, db.nickName, db.i64Money);

						if (isPlayerCol[(UserInfo.chairID + i) % 6])
						{
							userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(true);
						}

						if (isPlayerInGame[(UserInfo.chairID + i) % 6])
						{
							lblBetCount[i].SetActive(true);
							lblBetCount[i].GetComponent<UILabel>().text = betCount.ToString();
							card[i].SetActive(true);

							// Only the local hand is known in this snapshot. pro.byUCard holds
							// just five values, which are loaded and evaluated for slot 0 so that
							// show-down works.
							if (i == 0)
							{
								for (int j = 0; j < 5; j++)
									card[i].GetComponent<CardNiuNiuTongBi>().cardName[j] = pro.byUCard[j];
								card[i].GetComponent<CardNiuNiuTongBi>().InitCardShow();
								card[i].GetComponent<CardNiuNiuTongBi>().FigureCard();
							}
						}
						else
						{
							// A local player who sat down in the middle of the round is told to
							// wait for the next one.
							if (i == 0)
							{
								lblGameTip.gameObject.SetActive(true);
								lblGameTip.text = "当前游戏正在进行，请等待下一局！";
							}
						}
					}
				}
			}
		}

		// Show-down is offered only when the local station plays this round. Otherwise every round
		// button stays hidden.
		if (isPlayerInGame[UserInfo.chairID])
		{
			btnShowDown.gameObject.SetActive(true);
			btnStart.gameObject.SetActive(false);
			btnSwitchDesk.gameObject.SetActive(false);

			if (isCol)
			{
				btnCol.gameObject.SetActive(false);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
			}
			else
			{
				btnCol.gameObject.SetActive(true);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
			}
			// mState changes only for a playing local seat, so an auto-mode toggle while
			// spectating schedules nothing.
			mState = GameState_TB.WaitForShowCard;
		}
		else
		{
			btnShowDown.gameObject.SetActive(false);
			btnStart.gameObject.SetActive(false);
			btnSwitchDesk.gameObject.SetActive(false);

			if (isCol)
			{
				btnCol.gameObject.SetActive(false);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
			}
			else
			{
				btnCol.gameObject.SetActive(true);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
			}
		}

		SceneNiuNiuTongBi.Instance.tipConnect.SetActive(false);
	}

	/// <summary>
	/// 等待摊牌
	/// </summary>
	/// <param name="pro"></param>
	public void OnWaitForShowCard(MSG_GR_R_TB_WaitForShowCard pro)
	{
		// Like the dealing snapshot, but the base bet comes from s_Data, and an auto show-down is
		// scheduled for a playing local seat.
		for (int i = 0; i < isPlayerInGame.Length; i++)
		{
			if (pro.bData.bIsInGame[i] == 0)
				isPlayerInGame[i] = false;
			else
				isPlayerInGame[i] = true;
		}
		for (int i = 0; i < isPlayerShowCard.Length; i++)
		{
			if (pro.bData.bHaveBaiPai[i] == 0)
				isPlayerShowCard[i] = false;
			else
				isPlayerShowCard[i] = true;
		}
		for (int i = 0; i < isPlayerCol.Length; i++)
		{
			if (pro.bData.bIsAuto[i] == 0)
				isPlayerCol[i] = false;
			else
				isPlayerCol[i] = true;
		}

		// Unlike the other snapshots, this one reads the base bet from s_Data.
		betCount = pro.s_Data.iBaseNote;

		isInGame = true;

		Dictionary<int, UserInfoStruct>.ValueCollection vc = GameBase.Instance.userlist.Values;
		foreach (UserInfoStruct db in vc)
		{
			if (db.bDeskNO == UserInfo.deskID)
			{
				for (int i = 0; i < 6; i++)
				{
					if (db.bDeskStation == (UserInfo.chairID + i) % 6)
					{
						userID[i] = db.dwUserID;
						userInfo[i].SetActive(true);
						userInfo[i].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + db.bBoy, db.nickName, db.i64Money);

						if (isPlayerCol[(UserInfo.chairID + i) % 6])
						{
							userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(true);
						}

						if (isPlayerInGame[(UserInfo.chairID + i) % 6])
						{
							lblBetCount[i].SetActive(true);
							lblBetCount[i].GetComponent<UILabel>().text = betCount.ToString();
							card[i].SetActive(true);
							if (i == 0)
							{
								for (int j = 0; j < 5; j++)
									card[i].GetComponent<CardNiuNiuTongBi>().cardName[j] = pro.byUCard[j];
								card[i].GetComponent<CardNiuNiuTongBi>().InitCardShow();
								// FigureCard is run here, as in OnSendCard, so that a
								// show-down request (manual or auto) has the evaluated cards and
								// result to send.
								card[i].GetComponent<CardNiuNiuTongBi>().FigureCard();
							}
						}
						else
						{
							if (i == 0)
							{
								lblGameTip.gameObject.SetActive(true);
								lblGameTip.text = "当前游戏正在进行，请等待下一局！";
							}
						}
					}
				}
			}
		}

		if (isPlayerInGame[UserInfo.chairID])
		{
			btnShowDown.gameObject.SetActive(true);
			btnStart.gameObject.SetActive(false);
			btnSwitchDesk.gameObject.SetActive(false);

			if (isCol)
			{
				btnCol.gameObject.SetActive(false);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
			}
			else
			{
				btnCol.gameObject.SetActive(true);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
			}

			mState = GameState_TB.WaitForShowCard;

			// A playing local seat already in auto mode shows its cards after 1.5 seconds.
			if (isCol)
			{
				Invoke("OnBtnShowCardClick", 1.5f);
			}
		}
		else
		{
			btnShowDown.gameObject.SetActive(false);
			btnStart.gameObject.SetActive(false);
			btnSwitchDesk.gameObject.SetActive(false);

			if (isCol)
			{
				btnCol.gameObject.SetActive(false);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
			}
			else
			{
				btnCol.gameObject.SetActive(true);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
			}

		}

		// The 26-step show-down countdown restarts without any timeout, because only the agree
		// phase has one.
		timeCount.SetActive(true);
		timeCount.GetComponent<TimeCount>().InitTimeCount(26, 0.05f);

		SceneNiuNiuTongBi.Instance.tipConnect.SetActive(false);
	}

	/// <summary>
	/// 游戏结束，且不离开状态
	/// </summary>
	/// <param name="pro"></param>
	public void OnWaitForNewGame(MSG_GR_R_TB_WaitForNet pro)
	{
		// Each restored flag is also written to the error log.
		for (int i = 0; i < isPlayerInGame.Length; i++)
		{
			if (pro.bData.bIsInGame[i] == 0)
				isPlayerInGame[i] = false;
			else
				isPlayerInGame[i] = true;
			Debug.LogError("isPlayerInGame : " + isPlayerInGame[i]);
		}
		for (int i = 0; i < isPlayerShowCard.Length; i++)
		{
			if (pro.bData.bHaveBaiPai[i] == 0)
				isPlayerShowCard[i] = false;
			else
				isPlayerShowCard[i] = true;
			Debug.LogError("isPlayerShowCard : " + isPlayerShowCard[i]);
		}
		for (int i = 0; i < isPlayerCol.Length; i++)
		{
			if (pro.bData.bIsAuto[i] == 0)
				isPlayerCol[i] = false;
			else
				isPlayerCol[i] = true;
			Debug.LogError("isPlayerCol : " + isPlayerCol[i]);
		}

		betCount = pro.initData.iBaseNote;

		isInGame = false;

		Dictionary<int, UserInfoStruct>.ValueCollection vc = GameBase.Instance.userlist.Values;
		foreach (UserInfoStruct db in vc)
		{
			if (db.bDeskNO == UserInfo.deskID)
			{
				for (int i = 0; i < 6; i++)
				{
					if (db.bDeskStation == (UserInfo.chairID + i) % 6)
					{
						userID[i] = db.dwUserID;
						userInfo[i].SetActive(true);
						userInfo[i].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + db.bBoy, db.nickName, db.i64Money);

						if (isPlayerCol[(UserInfo.chairID + i) % 6])
						{
							userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(true);
						}

						if (db.bUserState == UserState.USER_ARGEE)
						{
							sptPrepareFlag[i].SetActive(true);
						}

					}
				}
			}
		}

		// Both branches show ready and switch-desk and hide show-down. Only a local seat that
		// played the last round moves to WaitForAgree and gets an auto ready.
		if (isPlayerInGame[UserInfo.chairID])
		{
			btnShowDown.gameObject.SetActive(false);
			btnStart.gameObject.SetActive(true);
			btnSwitchDesk.gameObject.SetActive(true);

			if (isCol)
			{
				btnCol.gameObject.SetActive(false);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
			}
			else
			{
				btnCol.gameObject.SetActive(true);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
			}

			mState = GameState_TB.WaitForAgree;

			if (isCol)
			{
				Invoke("OnBtnStartClick", 1.5f);
			}
		}
		else
		{
			// A local seat that did not play keeps its previous mState, so no auto ready is
			// scheduled from here.
			btnShowDown.gameObject.SetActive(false);
			btnStart.gameObject.SetActive(true);
			btnSwitchDesk.gameObject.SetActive(true);

			if (isCol)
			{
				btnCol.gameObject.SetActive(false);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = true;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayAnim();
			}
			else
			{
				btnCol.gameObject.SetActive(true);
				btnUnCol.gameObject.GetComponent<BoxCollider>().enabled = false;
				btnUnCol.gameObject.GetComponent<BtnUnColAnim_TB>().PlayReverse();
			}

		}

		// The countdown uses the same 15 as the agree timeout below, and any earlier timeout is
		// replaced.
		timeCount.SetActive(true);
		timeCount.GetComponent<TimeCount>().InitTimeCount(15, 0.05f);

		if (IsInvoking("AgreeTimeOut"))
			CancelInvoke("AgreeTimeOut");
		Invoke("AgreeTimeOut", 15);

		SceneNiuNiuTongBi.Instance.tipConnect.SetActive(false);
	}

	void AgreeTimeOut()
	{
		// Runs 15 seconds after a round ends or a waiting snapshot arrives, unless a ready press
		// or stand-up cancelled it first. The player is stood up and told to start again.
		GameBase.Instance.UserStand();

		SceneNiuNiuTongBi.Instance.tipMsg.SetActive(true);
		SceneNiuNiuTongBi.Instance.tipMsg.GetComponent<TipMSGNiuNiuTongBi>().InitShow("您已离开游戏，请重新开始...");

		timeCount.SetActive(false);

		// If the help dialog is open, its reverse animation is played.
		if (SceneNiuNiuTongBi.Instance.dlgHelp.activeSelf)
			SceneNiuNiuTongBi.Instance.dlgHelp.GetComponent<DlgHelp>().ReverseAnim();

		Debug.LogError("准备超时，离开游戏。。。。。。。。。。。。。。");
	}

	#endregion
}
