/*
 * Drives the table view for a two-seat card round by subscribing to GameBase and GameNiuNiu2
 * events, where each handler shows or hides buttons, seat info, cards and result labels for the
 * phase just reported. When the local player must act (agree, hog, bet, show down), the shared
 * timeCount display starts together with a named Invoke timeout that acts on the player's behalf
 * if no button is pressed. Button handlers send the choice through GameBase or GameNiuNiu2 and
 * cancel their timeout, and CheckInvoke clears all four phase timeouts before a new one is
 * scheduled. Opponent identity and chair live in fields filled on seating or by the two reconnect
 * messages, and the card arrays are copied from GameNiuNiu2.Instance.card or the reconnect
 * payload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using cyteLix;
using cyteLix.Net.protcol;

public class PnlGameNiuNiu2 : MonoBehaviour {
	//button field
	public UIButton btnStart;                  //准备按钮
	public UIButton btnSwitchDesk;             //换桌按钮
	
	public UIButton btnHog;                    //抢庄按钮
	public UIButton btnUnHog;                  //不抢按钮
	public UIButton btnShowDown;               //亮牌按钮
	
	//number field
	public UILabel lblMyBetCount;              //下注数值
	public UILabel lblOtherBetCount;           //下注数值
	
	public UILabel lblMyResult;                //游戏结果数值
	public UILabel lblOtherResult;             //游戏结果数值
	
	//object field
	public Color colorWinTop = new Color();            //赢时渐变顶部颜色
	public Color colorWinBottom = new Color();         //赢时渐变底部颜色
	
	public Color colorLostTop = new Color();           //输时渐变顶部颜色
	public Color colorLostBottom = new Color();        //输时渐变底部颜色
	
	//时钟倒计时
	public GameObject timeCount;             
	
	// my info
	public PnlUserInfo myUserInfo;          

	//playerTwo info
	public PnlUserInfo otherPlayerUserInfo;
	
	//准备状态图片
	public GameObject myPrepareFlag;
	public GameObject otherPrepareFlag;
	
	//card my or other
	public Transform cardMy;                
	public Transform cardOther;             
	
	//下注按钮
	public BtnBet[] btnBet;
	
	//effect win
	public GameObject effectWin;            
	
	//effect lost
	public GameObject effectLost;           

	//按钮音效、输赢音效
	public AudioClip audioBtn_1;
	public AudioClip audioBtn_2;
	public AudioClip audioWin;
	public AudioClip audioLost;
	public AudioClip audioStartGame;
	public AudioClip audioBet;
	public AudioClip audioSendCard;
	public AudioClip audioGetHog;
	
	//var field
	private long minBet = 0;                //底分
	
	/// <summary>
	/// Card values for each seat, five per hand, indexed by position; OnBtnShowDownClick reads
	/// three of them through the positions the Card component reports in hasNiu.
	/// </summary>
	private int[] myCards = new int[5];     //手牌集合
	private int[] otherCards = new int[5];  //其他牌集合
	
	//playerTwo info
	private int otherUserID = new int();
	/// <summary>
	/// Opponent seat data cached here so later handlers can match incoming chairID values against
	/// the other seat without searching the user list again.
	/// </summary>
	private int otherUserDeskID = new int();
	private int otherUserChairID = new int();
	private long otherUserCoinCount = 0;
	
	/// <summary>
	/// Set once the hog phase starts so that late agree events do not bring the prepare flags back;
	/// it is cleared again by OnGameOver and when another player sits down.
	/// </summary>
	private bool isStartHog = false;
	
	/// <summary>
	/// UI and network handlers are wired once per component lifetime, so the panel must exist
	/// before the first game events arrive or those events are missed.
	/// </summary>
	void Start() {
		InitUIEvent();
		InitNetEvent();
	}
	
	/// <summary>
	/// Refreshes the local player's avatar, name and coin count from the static UserInfo each time
	/// the panel is shown.
	/// </summary>
	void OnEnable() {
		myUserInfo.RefreshUserInfo(UserInfo.GetUserPhotoName(), UserInfo.userName, UserInfo.userCoinInLiangRenNiuNiu);									   
	}
	
	void OnDisable() {
		// With no argument this cancels every pending Invoke on this component, including the
		// phase timeouts and a scheduled HideOnGameOver, so no timer fires while the panel is
		// hidden.
		CancelInvoke();
	}

	void OnDestroy() {
		// Only the coin handler on GameHall is removed here.
		GameHall.Instance.getGameCoinEvent -= OnGetGameCoin;
	}
	
	/// <summary>
	/// 初始化UI事件
	/// </summary>
	private void InitUIEvent() {
		// Binds the NGUI button click lists to the handlers below; the bet buttons are not wired
		// here.
		EventDelegate.Add(btnStart.onClick, OnBtnStartClick);
		EventDelegate.Add(btnSwitchDesk.onClick, OnBtnSwitchDeskClick);
		
		EventDelegate.Add(btnHog.onClick, OnBtnHogClick);
		EventDelegate.Add(btnUnHog.onClick, OnBtnUnHogClick);
		
		EventDelegate.Add(btnShowDown.onClick, OnBtnShowDownClick);
	}
	
	/// <summary>
	/// 准备按钮
	/// </summary>
	public void OnBtnStartClick() {
		// Tells the server the player is ready, then hides the ready and switch-desk buttons and
		// cancels the 20 s agree timeout so it cannot stand the player up afterwards.
		GameBase.Instance.UserAgree();
		btnStart.gameObject.SetActive(false);
		btnSwitchDesk.gameObject.SetActive(false);
		
		if(IsInvoking("AgreeTimeOut")) {
			CancelInvoke("AgreeTimeOut");
		}
		
		timeCount.SetActive(false);
		
		// If cards from the last round are still on the table, they are cleared now instead of
		// waiting for the delayed HideOnGameOver, whose pending call is then cancelled.
		if(cardMy.gameObject.activeSelf) {
			HideOnGameOver();
		}
		
		if(IsInvoking("HideOnGameOver")) {
			CancelInvoke("HideOnGameOver");
		}
		
		SceneNiuNiu2.Instance.PlaySound(audioBtn_2);
	}
	
	/// <summary>
	/// 换桌按钮
	/// </summary>
	public void OnBtnSwitchDeskClick() {
		// Only sends the request and plays a click; button and seat state are updated later by the
		// seat and stand events.
		GameBase.Instance.SwitchDesk();
		SceneNiuNiu2.Instance.PlaySound(audioBtn_2);
	}
	
	/// <summary>
	/// 抢庄按钮
	/// </summary>
	public void OnBtnHogClick() {
		// Sends 1 for hog; OnBtnUnHogClick sends 0 and HogTimeOut sends the same 0 if the player
		// never answers.
		GameNiuNiu2.Instance.Hog(1);
		
		btnHog.gameObject.SetActive(false);
		btnUnHog.gameObject.SetActive(false);
		
		if(IsInvoking("HogTimeOut")) {
			CancelInvoke("HogTimeOut");
		}
		
		timeCount.SetActive(false);
		
		SceneNiuNiu2.Instance.PlaySound(audioBtn_2);
	}
	
	/// <summary>
	/// 不抢按钮
	/// </summary>
	public void OnBtnUnHogClick() {
		GameNiuNiu2.Instance.Hog(0);
		
		btnHog.gameObject.SetActive(false);
		btnUnHog.gameObject.SetActive(false);
		
		if(IsInvoking("HogTimeOut")) {
			CancelInvoke("HogTimeOut");
		}
		
		timeCount.SetActive(false);
		
		SceneNiuNiu2.Instance.PlaySound(audioBtn_2);
	}
	
	/// <summary>
	/// 下注按钮
	/// </summary>
	public void OnBtnBetClick() {
		// Hides all bet buttons, cancels the 15 s bet timeout and stops the countdown; the bet
		// amount itself is not sent from this method.
		for(int i = 0; i < btnBet.Length; i ++) {
			btnBet[i].gameObject.SetActive(false);
		}
		
		if(IsInvoking("BetTimeOut")) {
			CancelInvoke("BetTimeOut");
		}
		
		timeCount.SetActive(false);
		
		SceneNiuNiu2.Instance.PlaySound(audioBet);
	}
	
	/// <summary>
	/// 亮牌按钮
	/// </summary>
	public void OnBtnShowDownClick() {
		// Starts the local reveal, then reports three card values to the server: when the Card
		// component has found a combination, the values at its three hasNiu positions, otherwise
		// the fixed triple 1, 1, 1.
		btnShowDown.gameObject.SetActive(false);
		
		cardMy.gameObject.GetComponent<Card>().ShowCardStart();
		
		if(cardMy.gameObject.GetComponent<Card>().isHasNiu) {
			// hasNiu holds positions into myCards, not card values; for example hasNiu = {0, 2, 4}
			// sends myCards[0], myCards[2] and myCards[4].
			int a = myCards[cardMy.gameObject.GetComponent<Card>().hasNiu[0]];
			int b = myCards[cardMy.gameObject.GetComponent<Card>().hasNiu[1]];
			int c = myCards[cardMy.gameObject.GetComponent<Card>().hasNiu[2]];
			
			GameNiuNiu2.Instance.ShowCard(a, b, c);
		} else {
			GameNiuNiu2.Instance.ShowCard(1, 1, 1);
		}
		
		// Cancelled after sending so that ShowDownTimeOut, which calls this same method, cannot
		// send a second time.
		if(IsInvoking("ShowDownTimeOut")) {
			CancelInvoke("ShowDownTimeOut");
		}
		
		SceneNiuNiu2.Instance.PlaySound(audioBtn_2);
	}
	
	/// <summary>
	/// 初始化网络事件
	/// </summary>
	private void InitNetEvent() {
		//刷新金币数
		GameHall.Instance.getGameCoinEvent += OnGetGameCoin;
		
		GameBase.Instance.loginGameSuccessEvent += OnLoginGameSuccess;
		GameBase.Instance.loginGameFailEvent += OnLoginGameFail;
		
		//入座失败
		GameBase.Instance.getSeatMSGFailEvent += OnGetSeatMSGFail;
		
		//玩家进入游戏
		GameBase.Instance.mUserSitEvent += OnUserSeat;
		
		//玩家离开游戏
		GameBase.Instance.mUserStandEvent += OnUserStand;
		
		//别的玩家进入游戏
		GameBase.Instance.otherUserSitEvent += OnOtherUserSeat;
		
		//别的玩家离开游戏
		GameBase.Instance.otherUserStandEvent += OnOtherUserStand;
		
		//玩家同意开始
		GameBase.Instance.userAgreeEvent += OnUserAgree;
		
		//别的玩家同意开始
		GameBase.Instance.otherUserAgreeEvent += OnOtherUserAgree;
		
		//开始抢庄
		GameNiuNiu2.Instance.hogBeginEvent += OnHogBegin;
		
		//获得抢庄结果
		GameNiuNiu2.Instance.hogResultEvent += OnGetHogResult;
		
		//抢庄结束
		GameNiuNiu2.Instance.hogFinishEvent += OnHogFinish;
		
		//开始下注
		GameNiuNiu2.Instance.betBeginEvent += OnBetBegin;
		
		//获得下注结果
		GameNiuNiu2.Instance.betResultEvent += OnGetBetResult;
		
		//开始发牌
		GameNiuNiu2.Instance.sendCardBeginEvent += OnSendCardBegin;
		
		//获得发牌结果
		GameNiuNiu2.Instance.sendCardResultEvent += OnSendCardFinish;
		
		//开始亮牌
		GameNiuNiu2.Instance.showBeginEvent += OnShowCardBegin;
		
		//获得亮牌结果
		GameNiuNiu2.Instance.showResultEvent += OnGetShowCardResult;
		
		//开牌
		GameNiuNiu2.Instance.gameEndEvent += OnGameEnd;
		
		//重置场景
		GameNiuNiu2.Instance.gameOverEvent += OnGameOver;
		
		//get new userinfo when over game
		GameNiuNiu2.Instance.refreshUserInfoEvent += OnRefreshUserInfo;
		
		//获得掉线恢复数据(下注)
		GameNiuNiu2.Instance.waitForBetOrHogStatusEvent += OnWaitForBetOrHogStatus;
		
		//获得掉线恢复数据(亮牌)
		GameNiuNiu2.Instance.waitForShowCardStatusEvent += OnWaitForShowCardStatus;
	}
	
	/// <summary>
	/// 登录游戏成功
	/// </summary>
	public void OnLoginGameSuccess() {
		
	}
	
	/// <summary>
	/// 登录游戏失败
	/// </summary>
	/// <param name='str'>
	///  str.
	/// </param>
	public void OnLoginGameFail(string str) {
		// Shows the connection-error tip with a fixed message; the server string is not displayed.
		SceneNiuNiu2.Instance.tipConnectError.SetActive(true);
		SceneNiuNiu2.Instance.tipConnectError.GetComponent<TipConnectError>().InitShow("登录游戏失败，请重新登录...");
	}
	
	/// <summary>
	/// 成功获取游戏币，刷新金币值
	/// </summary>
	/// <param name='coinCount'>
	/// Coin count.
	/// </param>
	public void OnGetGameCoin(int coinCount) {
		// The coinCount argument is ignored; the displayed value is always read from
		// UserInfo.userCoinInLiangRenNiuNiu.
		myUserInfo.RefreshUserInfo(UserInfo.GetUserPhotoName(), UserInfo.userName, UserInfo.userCoinInLiangRenNiuNiu);
	}
	
	/// <summary>
	/// 入座失败
	/// </summary>
	/// <param name='str'>
	/// String.
	/// </param>
	public void OnGetSeatMSGFail(string str, bool flag) {
		// No seat-failure tip is opened while the quit tip is showing; flag true opens the coin
		// tip, otherwise the server message is shown, and the connecting tip is closed in every
		// case.
		if(!SceneNiuNiu2.Instance.tipQuit.activeSelf) {
			if(flag) {
				SceneNiuNiu2.Instance.tipCoin.SetActive(true);
			} else {
				SceneNiuNiu2.Instance.tipMsg.SetActive(true);
				SceneNiuNiu2.Instance.tipMsg.GetComponent<TipMsgNiuNiu2>().InitShow(str);
			}
		}
		
		SceneNiuNiu2.Instance.tipConnect.SetActive(false);
	}
	
	/// <summary>
	/// 玩家入座
	/// </summary>
	/// <param name='userID'>
	/// User I.
	/// </param>
	public void OnUserSeat(int userID) {
		// A reconnect (isContinueOnBreak) skips all of this setup, because the reconnect status
		// handlers rebuild the table themselves; only the connecting tip is closed.
		if(!UserInfo.isContinueOnBreak) {
			//初始化按钮状态
			btnStart.gameObject.SetActive(true);
			btnSwitchDesk.gameObject.SetActive(true);
			myPrepareFlag.SetActive(false);
			
			timeCount.SetActive(true);
			// The countdown display and the AgreeTimeOut Invoke both use 20 s so the clock reaches
			// zero when the player is stood up.
			timeCount.GetComponent<TimeCount>().InitTimeCount(20, 0.05f);
			
			CheckInvoke();
			
			Invoke("AgreeTimeOut", 20);
			
			// Finds the other occupant of our desk by matching bDeskNO and skipping our own
			// bDeskStation.
			Dictionary<int, UserInfoStruct>.ValueCollection valueColl = GameBase.Instance.userlist.Values;
			foreach(UserInfoStruct userInfo in valueColl) {
				if(userInfo.bDeskNO == UserInfo.deskID) {
					if(userInfo.bDeskStation != UserInfo.chairID) {
						otherUserID = userInfo.dwUserID;
											
						otherPlayerUserInfo.gameObject.SetActive(true);
						
						otherUserDeskID = (int)UserInfo.deskID;
						// The opponent chair is derived rather than read from the user record,
						// assuming two seats: our chair 0 gives 1, and 1 gives 0.
						otherUserChairID = (int)(UserInfo.chairID + 1) % 2;
						otherUserCoinCount = userInfo.i64Money;
						
						otherPlayerUserInfo.RefreshUserInfo("photo_" + userInfo.bBoy, userInfo.nickName, userInfo.i64Money);
						
						// If the opponent already agreed before we sat down, their prepare flag is
						// shown immediately.
						if(userInfo.bUserState == UserState.USER_ARGEE) {
							otherPrepareFlag.SetActive(true);
						}
					}
				}
			}
			
			myUserInfo.RefreshIsHog(false);
			otherPlayerUserInfo.RefreshIsHog(false);
		}
		
		SceneNiuNiu2.Instance.tipConnect.SetActive(false);
	}
	
	/// <summary>
	/// 其他玩家入座
	/// </summary>
	/// <param name='userID'>
	/// User I.
	/// </param>
	public void OnOtherUserSeat(int userID) {
		// Seat data is taken from GameBase.userlist when the user is present; otherwise only the
		// seat panel is shown and the cached opponent fields keep their previous values.
		otherPlayerUserInfo.gameObject.SetActive(true);
		
		if(GameBase.Instance.userlist.ContainsKey(userID)) {
			otherUserID = userID;
			otherUserCoinCount = GameBase.Instance.userlist[userID].i64Money;
			otherUserDeskID = GameBase.Instance.userlist[userID].bDeskNO;
			otherUserChairID = GameBase.Instance.userlist[userID].bDeskStation;
			
			otherPlayerUserInfo.RefreshUserInfo("photo_" + GameBase.Instance.userlist[userID].bBoy, GameBase.Instance.userlist[userID].nickName, GameBase.Instance.userlist[userID].i64Money);
		}
		
		// A new opponent means a new round, so prepare flags may be shown again.
		isStartHog = false;
		
		SceneNiuNiu2.Instance.tipConnect.SetActive(false);
	}
	
	/// <summary>
	/// 玩家离开
	/// </summary>
	/// <param name='chairID'>
	/// Chair I.
	/// </param>
	public void OnUserStand(int chairID) {
		// Clears both prepare flags and the opponent panel, and clears the table now unless a
		// delayed HideOnGameOver is already pending, so the reset does not run twice.
		otherPlayerUserInfo.gameObject.SetActive(false);
		
		otherPrepareFlag.SetActive(false);
		myPrepareFlag.SetActive(false);
		
		if(!IsInvoking("HideOnGameOver")) {
			HideOnGameOver();
		}
	}
	
	/// <summary>
	/// 其他玩家离开
	/// </summary>
	/// <param name='chairID'>
	/// Chair I.
	/// </param>
	public void OnOtherUserStand(int chairID) {
		// Only the opponent panel and flag are hidden; our own buttons and timers are left as they
		// are.
		otherPlayerUserInfo.gameObject.SetActive(false);
		otherPrepareFlag.SetActive(false);
	}
	
	/// <summary>
	/// 玩家同意开始
	/// </summary>
	/// <param name='chairID'>
	/// Chair I.
	/// </param>
	public void OnUserAgree(int chairID) {
		// The flag is suppressed once the hog phase has begun; the chairID check below only hides
		// our own ready and switch buttons.
		if(!isStartHog) {
			myPrepareFlag.SetActive(true);
		}
		
		if(chairID == UserInfo.chairID) {
			btnStart.gameObject.SetActive(false);
			btnSwitchDesk.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 其他玩家同意开始
	/// </summary>
	/// <param name='chairID'>
	/// Chair I.
	/// </param>
	public void OnOtherUserAgree(int chairID) {
		// Same suppression as OnUserAgree, for the opponent's flag.
		if(!isStartHog) {
			otherPrepareFlag.SetActive(true);
		}
	}
	
	/// <summary>
	/// 开始抢庄
	/// </summary>
	/// <param name='chairID'>
	/// Chair I.
	/// </param>
	public void OnHogBegin(int chairID) {
		
		// Both prepare flags are hidden because the round has moved past the agree phase.
		myPrepareFlag.SetActive(false);
		otherPrepareFlag.SetActive(false);
		
		// Only the seat named by chairID may choose; we get buttons plus a 15 s timeout, while the
		// opponent's turn only shows the countdown, and a chairID matching neither seat changes no
		// display.
		if(chairID == UserInfo.chairID) {
			btnHog.gameObject.SetActive(true);
			btnUnHog.gameObject.SetActive(true);
			
			timeCount.SetActive(true);
			timeCount.GetComponent<TimeCount>().InitTimeCount(15, 0.05f);
			
			CheckInvoke();
			
			Invoke("HogTimeOut", 15);
		} else if(chairID == otherUserChairID) {
			timeCount.SetActive(true);
			timeCount.GetComponent<TimeCount>().InitTimeCount(15, 0.05f);
		}
		
		isStartHog = true;
	}
	
	/// <summary>
	/// 得到抢庄结果(暂时没啥作用)
	/// </summary>
	/// <param name='chairID'>
	/// Chair I.
	/// </param>
	public void OnGetHogResult(int chairID) {
		
	}
	
	/// <summary>
	/// 抢庄结束
	/// </summary>
	/// <param name='chairID'>
	/// Chair I.
	/// </param>
	public void OnHogFinish(int chairID) {
		// The hogging seat is marked on its own info panel and the other is unmarked; the local
		// hogger also gets a 15 s countdown with no timeout, since no choice is pending for that
		// seat.
		if(chairID == UserInfo.chairID) {
			myUserInfo.RefreshIsHog(true);
			otherPlayerUserInfo.RefreshIsHog(false);
			
			if(audioGetHog != null) {
				SceneNiuNiu2.Instance.PlaySound(audioGetHog);
			}
			
			timeCount.SetActive(true);
			timeCount.GetComponent<TimeCount>().InitTimeCount(15, 0.05f);
						
		} else if(chairID == otherUserChairID) {
			myUserInfo.RefreshIsHog(false);
			otherPlayerUserInfo.RefreshIsHog(true);
		}
		
		// Hides the hog buttons if the phase ended before this player answered; the HogTimeOut
		// Invoke is not cancelled here.
		if(btnHog.gameObject.activeSelf) {
			btnHog.gameObject.SetActive(false);
			btnUnHog.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 开始下注
	/// </summary>
	/// <param name='maxCount'>
	/// Max count.
	/// </param>
	public void OnBetBegin(long maxCount) {
		// Bet amounts are fixed fractions of the server limit using integer division: maxCount
		// 1000 gives minBet 200 and buttons for 200, 400, 800 and 1000; maxCount 7 gives minBet 1
		// and buttons for 1, 2, 4 and 5.
		minBet = maxCount / 5;
		
		// Only the player who is not hogging bets; the hogger just sees the countdown. Each check
		// uses Unity's object truth test, so a missing button is skipped, but the array must still
		// have at least four entries.
		if(!GameNiuNiu2.Instance.isHog) {
			if(btnBet[0]) {
				btnBet[0].gameObject.SetActive(true);
				
				btnBet[0].InitBtnBet(minBet);
			}
			
			if(btnBet[1]) {
				btnBet[1].gameObject.SetActive(true);
				
				btnBet[1].InitBtnBet(minBet * 2);
			}
			
			if(btnBet[2]) {
				btnBet[2].gameObject.SetActive(true);
				
				btnBet[2].InitBtnBet(minBet * 4);
			}
			
			if(btnBet[3]) {
				btnBet[3].gameObject.SetActive(true);
				
				btnBet[3].InitBtnBet(minBet * 5);
			}
		
			timeCount.SetActive(true);
			timeCount.GetComponent<TimeCount>().InitTimeCount(15, 0.05f);
			
			CheckInvoke();
			
			Invoke("BetTimeOut", 15);
		} else {
			timeCount.SetActive(true);
			timeCount.GetComponent<TimeCount>().InitTimeCount(15, 0.05f);
		}
		
		btnHog.gameObject.SetActive(false);
		btnUnHog.gameObject.SetActive(false);
		
		
	}
	
	/// <summary>
	/// 下注结果
	/// </summary>
	/// <param name='chairID'>
	/// Chair I.
	/// </param>
	/// <param name='betCount'>
	/// Bet count.
	/// </param>
	public void OnGetBetResult(int chairID, long betCount) {
		// The bet amount goes to whichever seat placed it; any bet result then stops all phase
		// timeouts and the countdown for both players.
		if (chairID == UserInfo.chairID) {
			lblMyBetCount.gameObject.SetActive(true);
			
			lblMyBetCount.text = betCount.ToString();
			
		} else if(chairID == otherUserChairID) {
			lblOtherBetCount.gameObject.SetActive(true);
			
			lblOtherBetCount.text = betCount.ToString();
		}
		
		CheckInvoke();
		
		timeCount.SetActive(false);
		
		// The four bet buttons are hidden as a group only when the first is visible, because
		// OnBetBegin shows all four together.
		if(btnBet[0].gameObject.activeSelf) {
			for(int i = 0; i < 4; i ++) {
				btnBet[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// 发牌开始
	/// </summary>
	public void OnSendCardBegin() {
		// Copies five card values per seat out of the GameNiuNiu2 card table, row chosen by chair.
		for(int i = 0; i < 5; i ++) {
			myCards[i] = GameNiuNiu2.Instance.card[UserInfo.chairID, i];
			
			// If the cached opponent chair equals our own, it is recomputed as the other of two
			// seats before reading, so the two hands are read from different rows; for our chair 1
			// it becomes 0.
			if(otherUserChairID != UserInfo.chairID) {
				otherCards[i] = GameNiuNiu2.Instance.card[otherUserChairID, i];
			} else {
				otherUserChairID = (int)(UserInfo.chairID + 1) % 2;
				otherCards[i] = GameNiuNiu2.Instance.card[otherUserChairID, i];
				Debug.LogError("出现取牌异常........");
			}
		}
		
		cardMy.gameObject.SetActive(true);
		cardOther.gameObject.SetActive(true);
		
		// Hands the arrays by reference to the Card components; only our own hand is laid out with
		// InitShow, while the opponent's stays face down until their reveal.
		cardMy.gameObject.GetComponent<Card>().cardName = myCards;
		cardOther.gameObject.GetComponent<Card>().cardName = otherCards;
		
		cardMy.gameObject.GetComponent<Card>().InitShow();
		
		if(audioSendCard != null) {
			SceneNiuNiu2.Instance.PlaySound(audioSendCard);
		}
		
		// Deal also closes the bet phase, so any bet buttons still showing are hidden and their
		// timeout is cancelled.
		if(btnBet[0].gameObject.activeSelf) {
			for(int i = 0; i < 4; i ++) {
				btnBet[i].gameObject.SetActive(false);
			}
			
			if(IsInvoking("BetTimeOut")) {
				CancelInvoke("BetTimeOut");
			}
		}
	}
	
	/// <summary>
	/// 发牌结束
	/// </summary>
	public void OnSendCardFinish() {
		
	}
	
	/// <summary>
	/// 开始亮牌
	/// </summary>
	public void OnShowCardBegin() {
		// Shows the reveal button with a 20 s countdown; when it runs out, ShowDownTimeOut presses
		// the button for the player.
		btnShowDown.gameObject.SetActive(true);
		
		timeCount.SetActive(true);
		timeCount.GetComponent<TimeCount>().InitTimeCount(20, 0.05f);
		
		CheckInvoke();
		
		Invoke("ShowDownTimeOut", 20);
	}
	
	/// <summary>
	/// 亮牌结果
	/// </summary>
	/// <param name='chairID'>
	/// Chair I.
	/// </param>
	public void OnGetShowCardResult(int chairID) {
		// For the opponent's reveal, the card values are read from the card table, except after a
		// reconnect, where the values loaded from the reconnect message are kept.
		if(chairID == otherUserChairID) {
			for(int i = 0; i < 5; i ++) {
				
				if(!UserInfo.isContinueOnBreak) {
					otherCards[i] = GameNiuNiu2.Instance.card[chairID, i];
				}
			}
			
			cardOther.gameObject.GetComponent<Card>().cardName = otherCards;
			
			cardOther.gameObject.GetComponent<Card>().ShowCardStart();
		}
		
		// The countdown and timeouts stop only once both Card components report isShowDown, so the
		// first reveal does not stop the clock for the other player.
		if(cardMy.gameObject.GetComponent<Card>().isShowDown && cardOther.gameObject.GetComponent<Card>().isShowDown) {
			CheckInvoke();
			
			timeCount.SetActive(false);
		}
		
		// Our own reveal result finishes our card display, passing UserInfo.userSex.
		if(chairID == UserInfo.chairID) {
			cardMy.gameObject.GetComponent<Card>().ShowCardFinish(true, UserInfo.userSex);
		}
	}
	
	/// <summary>
	/// 结算
	/// </summary>
	public void OnGameEnd() {
		// Only a strictly positive result counts as a win; zero or a loss takes the else branch,
		// which swaps the gradient colours and plays the lose effect and sound.
		if(GameNiuNiu2.Instance.coinResult[UserInfo.chairID] > 0) {
			lblMyResult.gameObject.SetActive(true);
			lblMyResult.gradientTop = colorWinTop;
			lblMyResult.gradientBottom = colorWinBottom;
			lblMyResult.gameObject.GetComponent<CoinResult>().Init(GameNiuNiu2.Instance.coinResult[UserInfo.chairID]);
			
			lblOtherResult.gameObject.SetActive(true);
			lblOtherResult.gradientTop = colorLostTop;
			lblOtherResult.gradientBottom = colorLostBottom;
			lblOtherResult.gameObject.GetComponent<CoinResult>().Init(GameNiuNiu2.Instance.coinResult[otherUserChairID]);
			
			effectWin.SetActive(true);
			
			SceneNiuNiu2.Instance.PlaySound(audioWin);
		} else {
			lblMyResult.gameObject.SetActive(true);
			lblMyResult.gradientTop = colorLostTop;
			lblMyResult.gradientBottom = colorLostBottom;
			lblMyResult.gameObject.GetComponent<CoinResult>().Init(GameNiuNiu2.Instance.coinResult[UserInfo.chairID]);
			
			lblOtherResult.gameObject.SetActive(true);
			lblOtherResult.gradientTop = colorWinTop;
			lblOtherResult.gradientBottom = colorWinBottom;
			lblOtherResult.gameObject.GetComponent<CoinResult>().Init(GameNiuNiu2.Instance.coinResult[otherUserChairID]);
			
			effectLost.SetActive(true);
			
			SceneNiuNiu2.Instance.PlaySound(audioLost);
		}
		
		// The opponent's hand is laid out and finished after the result labels are set up, then
		// both bet labels are hidden.
		cardOther.gameObject.GetComponent<Card>().InitShow();
		cardOther.gameObject.GetComponent<Card>().ShowCardFinish(false, 0);
		
		lblMyBetCount.gameObject.SetActive(false);
		lblOtherBetCount.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 本回合结束
	/// </summary>
	public void OnGameOver() {
		// Restores the ready and switch-desk buttons with a fresh 20 s agree timeout; the table is
		// cleared by HideOnGameOver after 15 s, five seconds before the timeout would stand the
		// player up.
		btnStart.gameObject.SetActive(true);
		btnSwitchDesk.gameObject.SetActive(true);
		
		timeCount.SetActive(true);
		timeCount.GetComponent<TimeCount>().InitTimeCount(20, 0.05f);
		
		CheckInvoke();
		
		Invoke("AgreeTimeOut", 20);
		
		Invoke("HideOnGameOver", 15);
		
		isStartHog = false;
		
		// The reconnect flag is cleared here, so the next OnUserSeat and OnGetShowCardResult
		// behave as in a normal round.
		UserInfo.isContinueOnBreak = false;
	}
	
	/// <summary>
	/// Refreshes whichever seat the update names, then checks our coins against the room limit;
	/// coinCount is not read.
	/// </summary>
	public void OnRefreshUserInfo(int userID, long coinCount) {
		if(userID == UserInfo.userID) {
			myUserInfo.RefreshUserInfo(UserInfo.GetUserPhotoName(), UserInfo.userName, UserInfo.userCoinInLiangRenNiuNiu);
		}
		
		if(userID == otherUserID) {
			// Indexes userlist directly, so the opponent entry must still be present when this
			// event arrives.
			otherUserCoinCount = GameBase.Instance.userlist[userID].i64Money;
			otherPlayerUserInfo.RefreshUserInfo("photo_" + GameBase.Instance.userlist[userID].bBoy, GameBase.Instance.userlist[userID].nickName, GameBase.Instance.userlist[userID].i64Money);
		}
		
		// Below the room limit the player is stood up, the table is cleared after 10 s, a showing
		// message tip is closed, and the coin tip opens unless the charge dialog is already open.
		if(UserInfo.userCoinInLiangRenNiuNiu < UserInfo.roomCoinLimit) {
			Invoke("HideOnGameOver", 10);
			
			GameBase.Instance.UserStand();
			
			if(SceneNiuNiu2.Instance.tipMsg.activeSelf) {
				SceneNiuNiu2.Instance.tipMsg.SetActive(false);
			}
			
			if(!SceneNiuNiu2.Instance.dlgCharge.activeSelf) {
				SceneNiuNiu2.Instance.tipCoin.SetActive(true);
			}
		}
		 
		SceneNiuNiu2.Instance.tipConnect.SetActive(false);
	}
	
	/// <summary>
	/// 游戏结束后重置场景
	/// </summary>
	private void HideOnGameOver() {
		// Clears the round display: hog marks, both hands and result labels; the opponent's cards
		// are turned back before being hidden so the next deal starts face down.
		myUserInfo.RefreshIsHog(false);
		otherPlayerUserInfo.RefreshIsHog(false);
		
		cardMy.gameObject.SetActive(false);
		
		cardOther.gameObject.GetComponent<Card>().ResetToBack();
		cardOther.gameObject.SetActive(false);
		
		lblMyResult.gameObject.SetActive(false);
		lblOtherResult.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// desk reconnect
	/// </summary>
	/// <param name='pro'>
	/// Pro.
	/// </param>
	public void OnWaitForBetOrHogStatus(MSG_GR_R_2_StatusBetOrHog pro) {
		// Rebuilds the opponent cache from userlist, reading chair and desk directly from the
		// record, then branches on pro.iGameFlag, handling only the values 24 and 25.
		otherPlayerUserInfo.gameObject.SetActive(true);
			
		Dictionary<int, UserInfoStruct>.ValueCollection valueColl = GameBase.Instance.userlist.Values;
		foreach(UserInfoStruct userInfo in valueColl) {
			if(userInfo.bDeskNO == UserInfo.deskID) {
				if(userInfo.bDeskStation != UserInfo.chairID) {
					otherUserID = userInfo.dwUserID;
					otherUserDeskID = userInfo.bDeskNO;
					otherUserChairID = userInfo.bDeskStation;
					
					otherPlayerUserInfo.RefreshUserInfo("photo_" + GameBase.Instance.userlist[otherUserID].bBoy, GameBase.Instance.userlist[otherUserID].nickName, GameBase.Instance.userlist[otherUserID].i64Money);
					
				}
			}
		}
		
		myUserInfo.RefreshUserInfo(UserInfo.GetUserPhotoName(), UserInfo.userName, UserInfo.userCoinInLiangRenNiuNiu);
		
		if(pro.iGameFlag == 24) {
			// With flag 24, when pro.tag.iOutPeople is our chair we get the hog buttons and a
			// HogTimeOut after pro.iCallScoreTime seconds; otherwise only the countdown runs.
			if(pro.tag.iOutPeople == UserInfo.chairID) {
				btnHog.gameObject.SetActive(true);
				btnUnHog.gameObject.SetActive(true);
			
				timeCount.SetActive(true);
				timeCount.GetComponent<TimeCount>().InitTimeCount(pro.iCallScoreTime, 0.05f);
			
				CheckInvoke();
			
				Invoke("HogTimeOut", pro.iCallScoreTime);
			} else {
				timeCount.SetActive(true);
				timeCount.GetComponent<TimeCount>().InitTimeCount(pro.iCallScoreTime, 0.05f);
			
				CheckInvoke();
			}
		} else if(pro.iGameFlag == 25) {
			// With flag 25, when we are pro.iUpGradePeople we are marked as hogging and just wait;
			// otherwise the opponent is marked and we get the bet buttons.
			if(pro.iUpGradePeople == UserInfo.chairID) {
				myUserInfo.RefreshIsHog(true);
			
				timeCount.SetActive(true);
				timeCount.GetComponent<TimeCount>().InitTimeCount(pro.iCallScoreTime, 0.05f);
				
			} else {
				otherPlayerUserInfo.RefreshIsHog(true);
							
				// Uses our own entry in iLimitNote with the same split as OnBetBegin: a limit of
				// 500 gives buttons for 100, 200, 400 and 500.
				minBet = pro.iLimitNote[UserInfo.chairID] / 5;
							
				if(btnBet[0]) {
					btnBet[0].gameObject.SetActive(true);
				
					btnBet[0].InitBtnBet(minBet);
				}
			
				if(btnBet[1]) {
					btnBet[1].gameObject.SetActive(true);
				
					btnBet[1].InitBtnBet(minBet * 2);
				}
			
				if(btnBet[2]) {
					btnBet[2].gameObject.SetActive(true);
				
					btnBet[2].InitBtnBet(minBet * 4);
				}
			
				if(btnBet[3]) {
					btnBet[3].gameObject.SetActive(true);
				
					btnBet[3].InitBtnBet(minBet * 5);
				}
			
				timeCount.SetActive(true);
				timeCount.GetComponent<TimeCount>().InitTimeCount(pro.iCallScoreTime, 0.05f);
			
				CheckInvoke();
			
				Invoke("BetTimeOut", pro.iCallScoreTime);
			}
		}
		
		SceneNiuNiu2.Instance.tipConnect.SetActive(false);
	}
	
	/// <summary>
	/// desk reconnect
	/// </summary>
	/// <param name='pro'>
	/// Pro.
	/// </param>
	public void OnWaitForShowCardStatus(MSG_GR_R_2_WaitForShowCard pro) {
		// Rebuilds the opponent cache and both hands from the reconnect payload; the cards are
		// copied only inside the loop, so they are loaded only when an opponent record on our desk
		// is found.
		otherPlayerUserInfo.gameObject.SetActive(true);
			
		Dictionary<int, UserInfoStruct>.ValueCollection valueColl = GameBase.Instance.userlist.Values;
		foreach(UserInfoStruct userInfo in valueColl) {
			if(userInfo.bDeskNO == UserInfo.deskID) {
				if(userInfo.bDeskStation != UserInfo.chairID) {
					otherUserID = userInfo.dwUserID;
					otherUserDeskID = userInfo.bDeskNO;
					otherUserChairID = userInfo.bDeskStation;

					otherPlayerUserInfo.RefreshUserInfo("photo_" + GameBase.Instance.userlist[otherUserID].bBoy, GameBase.Instance.userlist[otherUserID].nickName, GameBase.Instance.userlist[otherUserID].i64Money);
					
					for(int j = 0; j < 5; j ++) {
						myCards[j] = pro.iUserCard[UserInfo.chairID, j];
						otherCards[j] = pro.iUserCard[otherUserChairID, j];
					}
				}
			}
		}
		
		myUserInfo.RefreshUserInfo(UserInfo.GetUserPhotoName(), UserInfo.userName, UserInfo.userCoinInLiangRenNiuNiu);
		
		cardMy.gameObject.SetActive(true);
		cardOther.gameObject.SetActive(true);
		
		// Our hand is laid out for choosing while the opponent's reveal is started, then the
		// reveal button and a ShowDownTimeOut after pro.iCallScoreTime are restored.
		cardMy.gameObject.GetComponent<Card>().cardName = myCards;
		cardMy.gameObject.GetComponent<Card>().InitShow();
		
		cardOther.gameObject.GetComponent<Card>().cardName = otherCards;
		cardOther.gameObject.GetComponent<Card>().ShowCardStart();
		
		btnShowDown.gameObject.SetActive(true);
			
		timeCount.SetActive(true);
		timeCount.GetComponent<TimeCount>().InitTimeCount(pro.iCallScoreTime, 0.05f);
			
		CheckInvoke();
			
		Invoke("ShowDownTimeOut", pro.iCallScoreTime);
		
		SceneNiuNiu2.Instance.tipConnect.SetActive(false);
		
		// The bet shown is always the non-banker seat's total, (iUpGradePeople + 1) % 2: with
		// banker chair 0 it is iTotalNote[1], placed under the opponent if we are banker and under
		// us otherwise.
		if(UserInfo.chairID == pro.iUpGradePeople) {
			myUserInfo.RefreshIsHog(true);
			otherPlayerUserInfo.RefreshIsHog(false);
			
			lblOtherBetCount.gameObject.SetActive(true);
			lblOtherBetCount.text = "" + pro.iTotalNote[(pro.iUpGradePeople + 1) % 2];
		} else {
			lblMyBetCount.gameObject.SetActive(true);
			lblMyBetCount.text = "" + pro.iTotalNote[(pro.iUpGradePeople + 1) % 2];
			
			myUserInfo.RefreshIsHog(false);
			otherPlayerUserInfo.RefreshIsHog(true);
		}
	}
	
	
	/// <summary>
	/// 停止计时器
	/// </summary>
	private void CheckInvoke() {
		// Cancels the four phase timeouts but leaves a pending HideOnGameOver, so a scheduled
		// table reset still happens.
		if(IsInvoking("AgreeTimeOut")) {
			CancelInvoke("AgreeTimeOut");
		}
		
		if(IsInvoking("HogTimeOut")) {
			CancelInvoke("HogTimeOut");
		}
		
		if(IsInvoking("BetTimeOut")) {
			CancelInvoke("BetTimeOut");
		}
		
		if(IsInvoking("ShowDownTimeOut")) {
			CancelInvoke("ShowDownTimeOut");
		}
	}
	
	/// <summary>
	/// 准备计时器
	/// </summary>
	private void AgreeTimeOut() {
		// Runs 20 s after seating or round end without a ready press: stands the player up, tells
		// them, hides all ready controls and closes the help dialog through its reverse animation.
		GameBase.Instance.UserStand();
		
		SceneNiuNiu2.Instance.tipMsg.SetActive(true);
		SceneNiuNiu2.Instance.tipMsg.GetComponent<TipMsgNiuNiu2>().InitShow("您已离开游戏，请重新开始...");
		
		btnStart.gameObject.SetActive(false);
		btnSwitchDesk.gameObject.SetActive(false);
		myPrepareFlag.SetActive(false);
		otherPrepareFlag.SetActive(false);
		timeCount.SetActive(false);
		
		if(SceneNiuNiu2.Instance.dlgHelp.activeSelf) {
			SceneNiuNiu2.Instance.dlgHelp.GetComponent<DlgHelp>().ReverseAnim();
		}
		
		Debug.LogError("准备超时，离开游戏。。。。。。。。。。。。。。");
	}
	
	/// <summary>
	/// 抢庄计时器
	/// </summary>
	private void HogTimeOut() {
		// Sends the same 0 as the unhog button and hides the choice buttons.
		GameNiuNiu2.Instance.Hog(0);
		
		btnHog.gameObject.SetActive(false);
		btnUnHog.gameObject.SetActive(false);
		
		timeCount.SetActive(false);
		
		Debug.LogError("抢庄超时，已自动放弃。。。。。。。。。。。。。。。");
	}
	
	 /// <summary>
	 /// 下注计时器
	 /// </summary>
	private void BetTimeOut() {
		// Places the smallest offered bet, minBet, as computed in OnBetBegin or the reconnect
		// handler.
		GameNiuNiu2.Instance.Bet(minBet);
		
		for(int i = 0; i < btnBet.Length; i ++) {
			btnBet[i].gameObject.SetActive(false);
		}
		
		timeCount.SetActive(false);
		
		Debug.LogError("下注超时，已自动下注。。。。。。。。。。。。。。。");
	}
	
	/// <summary>
	/// 亮牌计时器
	/// </summary>
	private void ShowDownTimeOut() {
		// Reuses the button handler so the automatic reveal sends the same card values and cancels
		// the same timer as a real press.
		OnBtnShowDownClick();
		timeCount.SetActive(false);
		
		Debug.LogError("摊牌超时，已自动摊牌。。。。。。。。。。。。。。。");
	}
}
