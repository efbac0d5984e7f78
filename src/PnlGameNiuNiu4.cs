/*
 * Drives the four-seat table panel of a card game in which one seat becomes banker and the others
 * bet. It turns network events from the GameBase and GameNiuNiu4 singletons into changes to
 * buttons, labels, cards and sounds, and turns button clicks and timeouts back into calls on those
 * singletons. Seats are shown relative to the local player: screen slot i holds server chair
 * (UserInfo.chairID + i) % 4. The fields userID and isPlayerInGame are kept per slot, while
 * cardsValue and the server arrays stay indexed by chair. A round runs through agree, hog, bet,
 * deal, show and end phases; each starts a TimeCount display and, for a local player in the round,
 * a named Invoke timeout. CheckInvoke runs before each of those Invokes, so at most one of the
 * four timeouts is ever pending.
 */
using UnityEngine;
using System.Collections.Generic;
using cyteLix.Net.protcol;

public class PnlGameNiuNiu4 : MonoBehaviour {

    /// <summary>
    /// Gradient pairs for the result labels. The win pair is used when a chair's coinResult is
    /// above zero and the lost pair otherwise, so a result of exactly zero is styled as a loss.
    /// </summary>
    public Color colorWinTop;
    public Color colorWinBottom;
    public Color colorLostTop;
    public Color colorLostBottom;

    /// <summary>
    /// Countdown display, restarted in each phase with InitTimeCount(seconds, 0.05f). It only shows
    /// the time; the automatic actions come from the named Invoke calls.
    /// </summary>
    public GameObject timeCount;
    public GameObject effectWin;
    public GameObject effectLost;

    public GameObject[] userInfo;       //0自己 1玩家2 2玩家3 3玩家4
    public GameObject[] prepareFlag;    //0自己 1玩家2 2玩家3 3玩家4
    public GameObject[] betCount;       //0自己 1玩家2 2玩家3 3玩家4
    public GameObject[] card;           //0自己 1玩家2 2玩家3 3玩家4
    public GameObject[] result;         //0自己 1玩家2 2玩家3 3玩家4
    /// <summary>
    /// Bet choices. The code addresses indexes 0 to 3 directly and gives them stakes of 1, 2, 4 and
    /// 5 times minBet.
    /// </summary>
    public GameObject[] btnBet;

    public UIButton btnStart;
    public UIButton btnSwitchDesk;
    public UIButton btnSwitchDesk_2;
    
    public UIButton btnHog;
    public UIButton btnGrabHog;
    public UIButton btnUnHog;

    public UIButton btnShowDown;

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
    /// One fifth of the bet limit, set in OnBetBegin or on reconnect. It is the base of the four
    /// bet buttons and the stake that BetTimeOut sends.
    /// </summary>
    private long minBet;

    /// <summary>
    /// Set in OnHogBegin and cleared in OnGameOver and OnOtherUserSeat. While it is true, agree
    /// messages no longer raise prepare flags.
    /// </summary>
    private bool isStartHog = false;

    /// <summary>
    /// Screen slot of the banker, not the server chair. The reconnect handlers use it to skip the
    /// banker's bet label.
    /// </summary>
    private int hogPos;
    /// <summary>
    /// True while a round is under way. The seat handlers use it to decide whether a newly seen
    /// player takes part in the current round.
    /// </summary>
    private bool isInGame = false;

    /// <summary>
    /// User ID for each screen slot, or 0 for an emptied slot. OnRefreshUserInfo matches incoming
    /// IDs against it.
    /// </summary>
    private int[] userID = new int[4];

    /// <summary>
    /// Five card values per server chair, copied from the game singleton or from a reconnect
    /// message. Unlike the per-slot arrays it is indexed by chair, so slot i reads row
    /// (UserInfo.chairID + i) % 4.
    /// </summary>
    private int[,] cardsValue = new int[4, 5];

    /// <summary>
    /// For each slot, whether that seat is dealt into the current round. Almost every display step
    /// for a seat is gated on this flag.
    /// </summary>
    private bool[] isPlayerInGame = new bool[4];

    /// <summary>
    /// Wires the UI and network handlers once, then marks all four slots as out of the round until
    /// agree or seat messages say otherwise.
    /// </summary>
    void Start()
    {
        InitUIEvent();
        InitNetEvent();

        for (int i = 0; i < isPlayerInGame.Length; i++)
        {
            isPlayerInGame[i] = false;
        }
    }

    /// <summary>
    /// Redraws the local player's panel from the static UserInfo values each time this panel is
    /// shown.
    /// </summary>
    void OnEnable()
    {
        userInfo[0].GetComponent<PnlUserInfo>().RefreshUserInfo(UserInfo.GetUserPhotoName(), UserInfo.userName, UserInfo.userCoinInSiRenNiuNiu);
    }

    /// <summary>
    /// Cancels every pending Invoke on this component, so no timeout and no delayed HideOnGameOver
    /// can fire while the panel is hidden.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Detaches OnGetGameCoin from the hall singleton. It is the only handler removed here; the
    /// others added in InitNetEvent stay attached.
    /// </summary>
    void OnDestroy()
    {
        GameHall.Instance.getGameCoinEvent -= OnGetGameCoin;
    }

    void InitUIEvent()
    {
        EventDelegate.Add(btnStart.onClick, OnBtnStartClick);
        EventDelegate.Add(btnSwitchDesk.onClick, OnBtnSwitchDeskClick);
        EventDelegate.Add(btnSwitchDesk_2.onClick, OnBtnSwitchDeskClick);

        EventDelegate.Add(btnHog.onClick, OnBtnHogClick);
        EventDelegate.Add(btnGrabHog.onClick, OnBtnGrabHogClick);
        EventDelegate.Add(btnUnHog.onClick, OnBtnUnHogClick);

        EventDelegate.Add(btnShowDown.onClick, OnBtnShowDownClick);
    }

    /// <summary>
    /// Sends agree and hides the start and switch-desk buttons, then cancels the agree timeout. It
    /// clears the last round's cards and results at once and drops the delayed HideOnGameOver
    /// scheduled by OnGameOver, since that cleanup has just run.
    /// </summary>
    public void OnBtnStartClick()
    {
        GameBase.Instance.UserAgree();

        btnStart.gameObject.SetActive(false);
        btnSwitchDesk.gameObject.SetActive(false);

        if (IsInvoking("AgreeTimeOut"))
        {
            CancelInvoke("AgreeTimeOut");
        }

        HideOnGameOver();

        if (IsInvoking("HideOnGameOver"))
        {
            CancelInvoke("HideOnGameOver");
        }

        SceneNiuNiu4.Instance.PlaySound(audioBtn_2);
    }

    /// <summary>
    /// Asks for a desk change and hides all four bet labels. The seat panels are updated later by
    /// the stand and seat handlers.
    /// </summary>
    public void OnBtnSwitchDeskClick()
    {
        GameBase.Instance.SwitchDesk();

        SceneNiuNiu4.Instance.PlaySound(audioBtn_2);

        for (int i = 0; i < betCount.Length; i++)
        {
            betCount[i].SetActive(false);
        }
    }

    /// <summary>
    /// The three hog handlers differ only in the value they pass to Hog: 1, 11 or 0, the last being
    /// the same value HogTimeOut sends. Each hides all three hog buttons and the cost tip and
    /// cancels HogTimeOut, so no second choice is sent automatically.
    /// </summary>
    public void OnBtnHogClick()
    {
        GameNiuNiu4.Instance.Hog(1);

        btnHog.gameObject.SetActive(false);
        btnGrabHog.gameObject.SetActive(false);
        btnUnHog.gameObject.SetActive(false);

        lblGameTip.gameObject.SetActive(false);

        if (IsInvoking("HogTimeOut"))
        {
            CancelInvoke("HogTimeOut");
        }

        SceneNiuNiu4.Instance.PlaySound(audioBtn_2);
    }

    public void OnBtnGrabHogClick()
    {
        GameNiuNiu4.Instance.Hog(11);

        btnHog.gameObject.SetActive(false);
        btnGrabHog.gameObject.SetActive(false);
        btnUnHog.gameObject.SetActive(false);

        lblGameTip.gameObject.SetActive(false);

        if (IsInvoking("HogTimeOut"))
        {
            CancelInvoke("HogTimeOut");
        }

        SceneNiuNiu4.Instance.PlaySound(audioBtn_2);
    }

    public void OnBtnUnHogClick()
    {
        GameNiuNiu4.Instance.Hog(0);

        btnHog.gameObject.SetActive(false);
        btnUnHog.gameObject.SetActive(false);
        btnGrabHog.gameObject.SetActive(false);

        lblGameTip.gameObject.SetActive(false);

        if (IsInvoking("HogTimeOut"))
        {
            CancelInvoke("HogTimeOut");
        }

        SceneNiuNiu4.Instance.PlaySound(audioBtn_2);
    }

    /// <summary>
    /// Only hides the bet buttons, cancels BetTimeOut and plays the bet sound. It does not call Bet
    /// itself.
    /// </summary>
    public void OnBtnBetClick()
    {
        for (int i = 0; i < btnBet.Length; i++)
        {
            btnBet[i].SetActive(false);
        }

        if (IsInvoking("BetTimeOut"))
        {
            CancelInvoke("BetTimeOut");
        }

        SceneNiuNiu4.Instance.PlaySound(audioBet);
    }

    /// <summary>
    /// ShowCardStart runs first, before isHasNiu and hasNiu are read. If a combination was found,
    /// hasNiu holds three positions in the hand, and the values at those positions in this chair's
    /// row are sent. Otherwise the fixed triple 1, 1, 1 is sent. Example: hasNiu {0, 2, 4} with the
    /// row {5, 12, 7, 3, 9} sends 5, 7, 9.
    /// </summary>
    public void OnBtnShowDownClick()
    {
        btnShowDown.gameObject.SetActive(false);

        card[0].GetComponent<Card>().ShowCardStart();
        if (card[0].GetComponent<Card>().isHasNiu)
        {
            // Uses UserInfo.chairID as the row, not slot 0, because the rows of cardsValue follow
            // server chairs.
            int[] cardsNet = new int[]
            {
                cardsValue[UserInfo.chairID, card[0].GetComponent<Card>().hasNiu[0]],
                cardsValue[UserInfo.chairID, card[0].GetComponent<Card>().hasNiu[1]],
                cardsValue[UserInfo.chairID, card[0].GetComponent<Card>().hasNiu[2]]
            };

            GameNiuNiu4.Instance.ShowCard(cardsNet[0], cardsNet[1], cardsNet[2]);
        }
        else
        {
            GameNiuNiu4.Instance.ShowCard(1, 1, 1);
        }

        // Cancels the automatic show-down so that a manual click is not followed by a second send.
        if (IsInvoking("ShowDownTimeOut"))
        {
            CancelInvoke("ShowDownTimeOut");
        }

        SceneNiuNiu4.Instance.PlaySound(audioBtn_2);
    }

    /// <summary>
    /// Subscribes to the hall, base and game singletons. OnUserSeat is attached to both
    /// GameBase.mUserSitEvent and GameNiuNiu4.userSitEvent, so either event can run it.
    /// </summary>
    void InitNetEvent()
    {
        //网络消息
        GameHall.Instance.getGameCoinEvent += OnGetGameCoin;
        GameBase.Instance.loginGameSuccessEvent += OnLoginGameSuccess;                  //成功登陆游戏房间
        GameBase.Instance.loginGameFailEvent += OnLoginGameFail;
        GameBase.Instance.getSeatMSGFailEvent += OnGetSeatMSGFail;      //用户请求坐下失败
        GameBase.Instance.mUserSitEvent += OnUserSeat;
        GameNiuNiu4.Instance.userSitEvent += OnUserSeat;
        GameBase.Instance.mUserStandEvent += OnUserStand;

        GameBase.Instance.otherUserSitEvent += OnOtherUserSeat;
        GameBase.Instance.otherUserStandEvent += OnOtherUserStand;
        
        GameBase.Instance.userAgreeEvent += OnUserAgree;
        GameBase.Instance.otherUserAgreeEvent += OnOtherUserAgree;

        GameNiuNiu4.Instance.hogBeginEvent += OnHogBegin;
        GameNiuNiu4.Instance.hogResultEvent += OnGetHogResult;
        GameNiuNiu4.Instance.hogFinishEvent += OnHogFinish;

        GameNiuNiu4.Instance.betBeginEvent += OnBetBegin;
        GameNiuNiu4.Instance.betResultEvent += OnGetBetResult;

        GameNiuNiu4.Instance.sendCardBeginEvent += OnSendCardBegin;
        GameNiuNiu4.Instance.sendCardResultEvent += OnSendCardFinish;

        GameNiuNiu4.Instance.showBeginEvent += OnShowCardBegin;
        GameNiuNiu4.Instance.showResultEvent += OnGetShowCardResult;

        GameNiuNiu4.Instance.gameEndEvent += OnGameEnd;
        GameNiuNiu4.Instance.gameOverEvent += OnGameOver;

        GameNiuNiu4.Instance.refreshUserInfoEvent += OnRefreshUserInfo;

        GameNiuNiu4.Instance.waitForBetOrHogStatusEvent += OnWaitForBetOrHogStatus;
        GameNiuNiu4.Instance.waitForShowCardStatusEvent += OnWaitForShowCardStatus;
        GameNiuNiu4.Instance.waitForNewGameEvent += OnWaitForNewGame;    
    }

    public void OnLoginGameSuccess()
    {
    }

    /// <summary>
    /// Shows the connection-error tip with a fixed message; the string from the server is not
    /// displayed.
    /// </summary>
    public void OnLoginGameFail(string str)
    {
        SceneNiuNiu4.Instance.tipConnectError.SetActive(true);
        SceneNiuNiu4.Instance.tipConnectError.GetComponent<TipConnectError>().InitShow("登录游戏失败，请重新登录!");
    }

    /// <summary>
    /// The coinCount argument is not read; the panel is redrawn from UserInfo. The check on
    /// userInfo[0] skips the refresh once that object no longer exists.
    /// </summary>
    public void OnGetGameCoin(int coinCount)
    {
        if(userInfo[0])
            userInfo[0].GetComponent<PnlUserInfo>().RefreshUserInfo(UserInfo.GetUserPhotoName(), UserInfo.userName, UserInfo.userCoinInSiRenNiuNiu);
    }

    //用户请求坐下消息失败(未输入金币数量、金币数量小于房间最小金额、系统根据规则取消用户的配桌)
    public void OnGetSeatMSGFail(string str, bool flag)
    {
        // No tip is shown while the quit tip is open. Otherwise flag chooses the coin tip over the
        // message tip, which would carry str. The connecting tip is closed in every case.
        if (!SceneNiuNiu4.Instance.tipQuit.activeSelf)
        {
            if (flag)
            {
                SceneNiuNiu4.Instance.tipCoin.SetActive(true);
            }
            else
            {
                SceneNiuNiu4.Instance.tipMsg.SetActive(true);
                SceneNiuNiu4.Instance.tipMsg.GetComponent<TipMSGNiuNiu4>().InitShow(str);
            }
        }

        SceneNiuNiu4.Instance.tipConnect.SetActive(false);
    }

    /// <summary>
    /// Runs when the local player sits down. If a reconnect is resuming a round
    /// (isContinueOnBreak), only the connecting tip is closed. Otherwise start and switch-desk
    /// appear only if slot 0 is already in the round, and a 20 s countdown starts. For such a
    /// player the 20 s AgreeTimeOut is also scheduled.
    /// </summary>
    public void OnUserSeat(int _userID)
    {        
        if (!UserInfo.isContinueOnBreak)
        {
            if (isPlayerInGame[0])
            {
                btnStart.gameObject.SetActive(true);
                btnSwitchDesk.gameObject.SetActive(true);
                btnSwitchDesk_2.gameObject.SetActive(false);
            }
            
            prepareFlag[0].SetActive(false);

            timeCount.SetActive(true);
            timeCount.GetComponent<TimeCount>().InitTimeCount(20.0f, 0.05f);
            //20秒内没点击开始按钮判定玩家断线，弹出离开游戏消息
            if (isPlayerInGame[0])
            {
                CheckInvoke();
                Invoke("AgreeTimeOut", 20.0f);
            }

            //将自己添加到userInfo[0]
            userID[0] = UserInfo.userID;

            //将其他玩家添加到userInfo数组
            Dictionary<int, UserInfoStruct>.ValueCollection users = GameBase.Instance.userlist.Values;
            // Rebuilds slots 1 to 3 from every user at this desk other than the local player,
            // placing each at slot (chairID + k) % 4. Example: with own chair 2, chair 3 goes to
            // slot 1, chair 0 to slot 2 and chair 1 to slot 3.
            foreach (UserInfoStruct user in users)
            {
                if (user.bDeskNO == UserInfo.deskID && user.bDeskStation != UserInfo.chairID)
                {
                    if (user.bDeskStation == (UserInfo.chairID + 1) % 4)
                    {
                        userID[1] = user.dwUserID;

                        // During a round, only users in state USER_CUT_GAME or USER_PLAY_GAME
                        // count as dealt in. Between rounds, every seated user counts.
                        if (isInGame)
                        {
                            if (user.bUserState == UserState.USER_CUT_GAME || user.bUserState == UserState.USER_PLAY_GAME)
                            {
                                isPlayerInGame[1] = true;
                            }
                            else
                            {
                                isPlayerInGame[1] = false;
                            }
                        }
                        else
                        {
                            isPlayerInGame[1] = true;
                        }

                        userInfo[1].SetActive(true);
                        userInfo[1].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + user.bBoy, user.nickName, user.i64Money);

                        // A user already in state USER_ARGEE gets the prepare flag at once.
                        if (user.bUserState == UserState.USER_ARGEE)
                        {
                            prepareFlag[1].SetActive(true);
                        }                             
                    }

                    if (user.bDeskStation == (UserInfo.chairID + 2) % 4)
                    {
                        userID[2] = user.dwUserID;

                        if (isInGame)
                        {
                            if (user.bUserState == UserState.USER_CUT_GAME || user.bUserState == UserState.USER_PLAY_GAME)
                            {
                                isPlayerInGame[2] = true;
                            }
                            else
                            {
                                isPlayerInGame[2] = false;
                            }
                        }
                        else
                        {
                            isPlayerInGame[2] = true;
                        }

                        userInfo[2].SetActive(true);
                        userInfo[2].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + user.bBoy, user.nickName, user.i64Money);

                        if (user.bUserState == UserState.USER_ARGEE)
                        {
                            prepareFlag[2].SetActive(true);
                        }
                    }

                    if (user.bDeskStation == (UserInfo.chairID + 3) % 4)
                    {
                        userID[3] = user.dwUserID;

                        if (isInGame)
                        {
                            if (user.bUserState == UserState.USER_CUT_GAME || user.bUserState == UserState.USER_PLAY_GAME)
                            {
                                isPlayerInGame[3] = true;
                            }
                            else
                            {
                                isPlayerInGame[3] = false;
                            }
                        }
                        else
                        {
                            isPlayerInGame[3] = true;
                        }

                        userInfo[3].SetActive(true);
                        userInfo[3].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + user.bBoy, user.nickName, user.i64Money);

                        if (user.bUserState == UserState.USER_ARGEE)
                        {
                            prepareFlag[3].SetActive(true);
                        }
                    }
                }

                // Clears the banker mark on every visible panel. The loop sits inside the user
                // loop, so it runs once for each listed user.
                for (int i = 0; i < userInfo.Length; i++)
                {
                    if (userInfo[i].activeSelf)
                        userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(false);
                }
            }

        }

        SceneNiuNiu4.Instance.tipConnect.SetActive(false);
    }

    /// <summary>
    /// Places a newcomer in the slot that matches their chair. Anyone who sits while isInGame is
    /// true is kept out of the current round; otherwise they count as in. The method also resets
    /// isStartHog. It assumes _userID is already a key in userlist, because the dictionary indexer
    /// throws otherwise.
    /// </summary>
    public void OnOtherUserSeat(int _userID)
    {
        if (GameBase.Instance.userlist[_userID].bDeskStation == (UserInfo.chairID + 1) % 4)
        {
            userInfo[1].SetActive(true);
            userID[1] = _userID;
            userInfo[1].GetComponent<PnlUserInfo>().RefreshUserInfo(
                "photo_" + GameBase.Instance.userlist[_userID].bBoy, GameBase.Instance.userlist[_userID].nickName, GameBase.Instance.userlist[_userID].i64Money);

            if (isInGame)
            {
                isPlayerInGame[1] = false;
            }
            else
            {
                isPlayerInGame[1] = true;
            }
        }

        if (GameBase.Instance.userlist[_userID].bDeskStation == (UserInfo.chairID + 2) % 4)
        {
            userInfo[2].SetActive(true);
            userID[2] = _userID;
            userInfo[2].GetComponent<PnlUserInfo>().RefreshUserInfo(
                "photo_" + GameBase.Instance.userlist[_userID].bBoy, GameBase.Instance.userlist[_userID].nickName, GameBase.Instance.userlist[_userID].i64Money);

            if (isInGame)
            {
                isPlayerInGame[2] = false;
            }
            else
            {
                isPlayerInGame[2] = true;
            }
        }

        if (GameBase.Instance.userlist[_userID].bDeskStation == (UserInfo.chairID + 3) % 4)
        {
            userInfo[3].SetActive(true);
            userID[3] = _userID;
            userInfo[3].GetComponent<PnlUserInfo>().RefreshUserInfo(
                "photo_" + GameBase.Instance.userlist[_userID].bBoy, GameBase.Instance.userlist[_userID].nickName, GameBase.Instance.userlist[_userID].i64Money);
        
            if (isInGame)
            {
                isPlayerInGame[3] = false;
            }
            else
            {
                isPlayerInGame[3] = true;
            }
        }        

        isStartHog = false;
        SceneNiuNiu4.Instance.tipConnect.SetActive(false);
    }

    /// <summary>
    /// Runs when the local player leaves the seat. It cancels all phase timeouts and hides the
    /// three other panels and every prepare flag. It clears slot IDs 1 to 3 and all in-round flags,
    /// then clears cards and results after 1.5 s. The chairID argument is not read.
    /// </summary>
    public void OnUserStand(int chairID)
    {
        CheckInvoke();
        for (int i = 1; i < userInfo.Length; i++)
        {
            userInfo[i].SetActive(false);
        }

        for (int i = 0; i < isPlayerInGame.Length; i++)
        {
            isPlayerInGame[i] = false;
        }

        isInGame = false;

        for (int i = 0; i < prepareFlag.Length; i++)
        {
            prepareFlag[i].SetActive(false);
        }

        Invoke("HideOnGameOver", 1.5f);

        for (int i = 1; i < 4; i++)
        {
            userID[i] = 0;
            isPlayerInGame[i] = false;
        }

        isInGame = false;
    }

    /// <summary>
    /// Clears the slot of a chair that stood up: its banker mark, panel, prepare flag, in-round
    /// flag and user ID. The player's own chair matches none of the three tests.
    /// </summary>
    public void OnOtherUserStand(int chairID)
    {
        if (chairID == (UserInfo.chairID + 1) % 4)
        {
            userInfo[1].GetComponent<PnlUserInfo>().RefreshIsHog(false);
            userInfo[1].SetActive(false);
            prepareFlag[1].SetActive(false);
            isPlayerInGame[1] = false;
            userID[1] = 0;
        }

        if (chairID == (UserInfo.chairID + 2) % 4)
        {
            userInfo[2].GetComponent<PnlUserInfo>().RefreshIsHog(false);
            userInfo[2].SetActive(false);
            prepareFlag[2].SetActive(false);
            isPlayerInGame[2] = false;
            userID[2] = 0;
        }

        if (chairID == (UserInfo.chairID + 3) % 4)
        {
            userInfo[3].GetComponent<PnlUserInfo>().RefreshIsHog(false);
            userInfo[3].SetActive(false);
            prepareFlag[3].SetActive(false);
            isPlayerInGame[3] = false;
            userID[3] = 0;
        }
    }

    //用户同意游戏消息
    public void OnUserAgree(int chairID)
    {
        // Slot 0 is marked as in the round before the chair check, whatever chair the message
        // names.
        isPlayerInGame[0] = true;

        // Once the hog phase has begun, the prepare flag stays hidden.
        if (!isStartHog)
        {
            prepareFlag[0].SetActive(true);
        }

        if (chairID == UserInfo.chairID)
        {
            btnStart.gameObject.SetActive(false);
            btnSwitchDesk.gameObject.SetActive(false);
        }
    }

    //其他用户同意游戏消息
    public void OnOtherUserAgree(int chairID)
    {
        // Agree messages that arrive after the hog phase began are ignored entirely, so those
        // players are not counted into the round.
        if (!isStartHog)
        {
            if (chairID == (UserInfo.chairID + 1) % 4)
            {
                prepareFlag[1].SetActive(true);
                isPlayerInGame[1] = true;
            }

            if (chairID == (UserInfo.chairID + 2) % 4)
            {
                prepareFlag[2].SetActive(true);
                isPlayerInGame[2] = true;
            }

            if (chairID == (UserInfo.chairID + 3) % 4)
            {
                prepareFlag[3].SetActive(true);
                isPlayerInGame[3] = true;
            }
        }
    }

    //开始抢庄
    public void OnHogBegin(int chairID)
    {
        // Starts the hog phase: the round is now in progress and the prepare flags are removed.
        // The buttons, the cost tip built from grabHogMoney and the 15 s HogTimeOut apply only to
        // a local player who is in the round. The countdown shows for everyone.
        isInGame = true;
        timeCount.SetActive(false);
        for (int i = 0; i < prepareFlag.Length; i++)
        {
            prepareFlag[i].SetActive(false);
        }

        if (isPlayerInGame[0])
        {
            btnHog.gameObject.SetActive(true);
            btnGrabHog.gameObject.SetActive(true);
            btnUnHog.gameObject.SetActive(true);

            lblGameTip.gameObject.SetActive(true);
            lblGameTip.text = "抢庄需消耗 " + GameNiuNiu4.Instance.grabHogMoney + " 金币 !";
        }

        // Turning timeCount off and back on around InitTimeCount restarts the display for the new
        // phase. The other phase handlers use the same pattern.
        timeCount.SetActive(true);
        timeCount.GetComponent<TimeCount>().InitTimeCount(15.0f, 0.05f);
        //15秒内没点击抢庄按钮,自动放弃抢庄
        if (isPlayerInGame[0])
        {
            CheckInvoke();
            Invoke("HogTimeOut", 15.0f);
        }

        // Set last, so agree messages still arriving are ignored from here on.
        isStartHog = true;
    }

    //显示抢庄结果
    public void OnGetHogResult(int chairID)
    {
    }

    /// <summary>
    /// Maps chairID to its slot, clears every banker mark and sets the winner's, and stores that
    /// slot in hogPos. The clearing loops run up to prepareFlag.Length over userInfo, so the two
    /// arrays must have the same length. The banker sound plays only when the local player is
    /// banker.
    /// </summary>
    public void OnHogFinish(int chairID)
    {
        timeCount.SetActive(false);

        if (chairID == UserInfo.chairID)
        {            
            for (int i = 0; i < prepareFlag.Length; i++)
            {
                userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(false);
            }
            userInfo[0].GetComponent<PnlUserInfo>().RefreshIsHog(true);

            if (audioGetHog != null)
            {
                SceneNiuNiu4.Instance.PlaySound(audioGetHog);
            }

            hogPos = 0;
        }

        if (chairID == (UserInfo.chairID + 1) % 4)
        {
            for (int i = 0; i < prepareFlag.Length; i++)
            {
                userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(false);
            }
            userInfo[1].GetComponent<PnlUserInfo>().RefreshIsHog(true);

            hogPos = 1;
        }

        if (chairID == (UserInfo.chairID + 2) % 4)
        {
            for (int i = 0; i < prepareFlag.Length; i++)
            {
                userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(false);
            }
            userInfo[2].GetComponent<PnlUserInfo>().RefreshIsHog(true);

            hogPos = 2;
        }

        if (chairID == (UserInfo.chairID + 3) % 4)
        {
            for (int i = 0; i < prepareFlag.Length; i++)
            {
                userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(false);
            }
            userInfo[3].GetComponent<PnlUserInfo>().RefreshIsHog(true);

            hogPos = 3;
        }

        // Hides the hog and un-hog buttons if they are still showing. btnGrabHog is left up here
        // and is hidden in OnBetBegin.
        if (btnHog.gameObject.activeSelf)
        {
            btnHog.gameObject.SetActive(false);
            btnUnHog.gameObject.SetActive(false);
        }

        if (isPlayerInGame[0])
        {
            lblGameTip.gameObject.SetActive(false);
        }

        // Restarts a 15 s countdown with no timeout attached; the bet timeout is set in
        // OnBetBegin.
        timeCount.SetActive(true);
        timeCount.GetComponent<TimeCount>().InitTimeCount(15.0f, 0.05f);
    }

    //开始下注
    public void OnBetBegin(long maxCount)
    {
        // Splits maxCount into fifths with integer division, and the buttons offer 1, 2, 4 and 5
        // fifths. Example: 1000 gives minBet 200 and stakes 200, 400, 800 and 1000. A value of 7
        // gives minBet 1 and stakes 1, 2, 4 and 5, so the top button can fall below maxCount.
        minBet = maxCount / 5;

        // The banker (isHog) and anyone not in the round get no bet buttons and no BetTimeOut.
        // Each button is null-checked before use.
        if (!GameNiuNiu4.Instance.isHog && isPlayerInGame[0])
        {
            if (btnBet[0])
            {
                btnBet[0].SetActive(true);
                btnBet[0].GetComponent<BtnBet>().InitBtnBet(minBet);
            }

            if (btnBet[1])
            {
                btnBet[1].SetActive(true);
                btnBet[1].GetComponent<BtnBet>().InitBtnBet(minBet * 2);
            }

            if (btnBet[2])
            {
                btnBet[2].SetActive(true);
                btnBet[2].GetComponent<BtnBet>().InitBtnBet(minBet * 4);
            }

            if (btnBet[3])
            {
                btnBet[3].SetActive(true);
                btnBet[3].GetComponent<BtnBet>().InitBtnBet(minBet * 5);
            }

            if (isPlayerInGame[0])
            {
                CheckInvoke();
                Invoke("BetTimeOut", 15.0f);
            }
        }

        // The hog buttons are hidden for everyone, whether or not they bet.
        btnHog.gameObject.SetActive(false);
        btnGrabHog.gameObject.SetActive(false);
        btnUnHog.gameObject.SetActive(false);
    }

    //显示下注结果
    public void OnGetBetResult(int chairID, long _betCount)
    {
        // Bet labels appear only for chairs that are in the round. When the local bet is
        // confirmed, the four bet buttons are hidden, which requires btnBet to have at least four
        // entries.
        if (chairID == UserInfo.chairID && isPlayerInGame[0])
        {
            betCount[0].SetActive(true);
            betCount[0].GetComponent<UILabel>().text = _betCount.ToString();

            for (int i = 0; i < 4; i++)
            {
                btnBet[i].SetActive(false);
            }
        }

        if (chairID == (UserInfo.chairID + 1) % 4 && isPlayerInGame[1])
        {
            betCount[1].SetActive(true);
            betCount[1].GetComponent<UILabel>().text = _betCount.ToString();
        }

        if (chairID == (UserInfo.chairID + 2) % 4 && isPlayerInGame[2])
        {
            betCount[2].SetActive(true);
            betCount[2].GetComponent<UILabel>().text = _betCount.ToString();
        }

        if (chairID == (UserInfo.chairID + 3) % 4 && isPlayerInGame[3])
        {
            betCount[3].SetActive(true);
            betCount[3].GetComponent<UILabel>().text = _betCount.ToString();
        }
    }

    //开始发放扑克
    public void OnSendCardBegin()
    {
        // Copies every hand from the game singleton in chair order, then fills each in-round
        // slot's Card with its chair's row. Only the local hand gets InitShow here; the others
        // wait for show results.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                cardsValue[i, j] = GameNiuNiu4.Instance.card[i, j];
            }
        }

        for (int i = 0; i < card.Length; i++)
        {
            if (isPlayerInGame[i])
            {
                card[i].SetActive(true);

                for (int j = 0; j < 5; j++)
                {
                    card[i].GetComponent<Card>().cardName[j] = cardsValue[(UserInfo.chairID + i) % 4, j];
                }
            }
        }

        if (isPlayerInGame[0])
        {
            card[0].GetComponent<Card>().InitShow();
        }

        if (audioSendCard != null)
        {
            SceneNiuNiu4.Instance.PlaySound(audioSendCard);
        }

        // If the bet buttons are still showing when dealing starts, they are hidden and BetTimeOut
        // is cancelled, so no automatic bet follows. Only btnBet[0] is tested.
        if (btnBet[0].activeSelf)
        {
            for (int i = 0; i < 4; i++)
            {
                btnBet[i].gameObject.SetActive(false);
            }

            if (IsInvoking("BetTimeOut"))
            {
                CancelInvoke("BetTimeOut");
            }
        }        
    }

    //显示扑克完成
    public void OnSendCardFinish()
    {
    }

    //开始亮牌
    public void OnShowCardBegin()
    {
        // Shows the show-down button to a local player who is in the round and starts a 20 s
        // countdown. For that player, ShowDownTimeOut then performs the show-down when the time
        // runs out.
        timeCount.SetActive(false);

        if (isPlayerInGame[0])
        {
            btnShowDown.gameObject.SetActive(true);
        }
        
        timeCount.SetActive(true);
        timeCount.GetComponent<TimeCount>().InitTimeCount(20.0f, 0.05f);
        //20秒内没点击摊牌按钮,自动摊牌
        if (isPlayerInGame[0])
        {
            CheckInvoke();
            Invoke("ShowDownTimeOut", 20.0f);
        }
    }

    //显示亮牌结果
    public void OnGetShowCardResult(int chairID)
    {
        // The local confirmation finishes the player's own hand with true and UserInfo.userSex.
        // Other chairs only get ShowCardStart here; they are finished in OnGameEnd.
        if (chairID == UserInfo.chairID && isPlayerInGame[0])
        {
            card[0].GetComponent<Card>().ShowCardFinish(true, UserInfo.userSex);
        }

        if (chairID == (UserInfo.chairID + 1) % 4 && isPlayerInGame[1])
        {
            card[1].GetComponent<Card>().ShowCardStart();
        }

        if (chairID == (UserInfo.chairID + 2) % 4 && isPlayerInGame[2])
        {
            card[2].GetComponent<Card>().ShowCardStart();
        }

        if (chairID == (UserInfo.chairID + 3) % 4 && isPlayerInGame[3])
        {
            card[3].GetComponent<Card>().ShowCardStart();
        }
    }

    //游戏结束
    public void OnGameEnd()
    {
        // coinResult is indexed by chair. Each in-round slot gets its result label in the win or
        // lost gradient, and a result of exactly 0 takes the lost branch. The win or lost effect
        // and sound play only for slot 0.
        if (GameNiuNiu4.Instance.coinResult[UserInfo.chairID] > 0)
        {
            if (isPlayerInGame[0])
            {
                result[0].SetActive(true);
                result[0].GetComponent<UILabel>().gradientTop = colorWinTop;
                result[0].GetComponent<UILabel>().gradientBottom = colorWinBottom;
                result[0].GetComponent<CoinResult>().Init(GameNiuNiu4.Instance.coinResult[UserInfo.chairID]);
                effectWin.SetActive(true);
                SceneNiuNiu4.Instance.PlaySound(audioWin);
            }
        }
        else
        {
            if (isPlayerInGame[0])
            {
                result[0].SetActive(true);
                result[0].GetComponent<UILabel>().gradientTop = colorLostTop;
                result[0].GetComponent<UILabel>().gradientBottom = colorLostBottom;
                result[0].GetComponent<CoinResult>().Init(GameNiuNiu4.Instance.coinResult[UserInfo.chairID]);
                effectLost.SetActive(true);
                SceneNiuNiu4.Instance.PlaySound(audioLost);
            }
        }

        if (GameNiuNiu4.Instance.coinResult[(UserInfo.chairID + 1) % 4] > 0)
        {
            if (isPlayerInGame[1])
            {
                result[1].SetActive(true);
                result[1].GetComponent<UILabel>().gradientTop = colorWinTop;
                result[1].GetComponent<UILabel>().gradientBottom = colorWinBottom;
                result[1].GetComponent<CoinResult>().Init(GameNiuNiu4.Instance.coinResult[(UserInfo.chairID + 1) % 4]);
            }
        }
        else
        {
            if (isPlayerInGame[1])
            {
                result[1].SetActive(true);
                result[1].GetComponent<UILabel>().gradientTop = colorLostTop;
                result[1].GetComponent<UILabel>().gradientBottom = colorLostBottom;
                result[1].GetComponent<CoinResult>().Init(GameNiuNiu4.Instance.coinResult[(UserInfo.chairID + 1) % 4]);
            }
        }


        if (GameNiuNiu4.Instance.coinResult[(UserInfo.chairID + 2) % 4] > 0)
        {
            if (isPlayerInGame[2])
            {
                result[2].SetActive(true);
                result[2].GetComponent<UILabel>().gradientTop = colorWinTop;
                result[2].GetComponent<UILabel>().gradientBottom = colorWinBottom;
                result[2].GetComponent<CoinResult>().Init(GameNiuNiu4.Instance.coinResult[(UserInfo.chairID + 2) % 4]);
            }
        }
        else
        {
            if (isPlayerInGame[2])
            {
                result[2].SetActive(true);
                result[2].GetComponent<UILabel>().gradientTop = colorLostTop;
                result[2].GetComponent<UILabel>().gradientBottom = colorLostBottom;
                result[2].GetComponent<CoinResult>().Init(GameNiuNiu4.Instance.coinResult[(UserInfo.chairID + 2) % 4]);
            }
        }

        if (GameNiuNiu4.Instance.coinResult[(UserInfo.chairID + 3) % 4] > 0)
        {
            if (isPlayerInGame[3])
            {
                result[3].SetActive(true);
                result[3].GetComponent<UILabel>().gradientTop = colorWinTop;
                result[3].GetComponent<UILabel>().gradientBottom = colorWinBottom;
                result[3].GetComponent<CoinResult>().Init(GameNiuNiu4.Instance.coinResult[(UserInfo.chairID + 3) % 4]);
            }
        }
        else
        {
            if (isPlayerInGame[3])
            {
                result[3].SetActive(true);
                result[3].GetComponent<UILabel>().gradientTop = colorLostTop;
                result[3].GetComponent<UILabel>().gradientBottom = colorLostBottom;
                result[3].GetComponent<CoinResult>().Init(GameNiuNiu4.Instance.coinResult[(UserInfo.chairID + 3) % 4]);
            }
        }


        // Hands in slots 1 to 3 are finished with false and 0. The loop starts at 1 because the
        // local hand was finished when its show result arrived.
        for (int i = 1; i < card.Length; i++)
        {
            if (isPlayerInGame[i])
            {
                card[i].GetComponent<Card>().InitShow();
                card[i].GetComponent<Card>().ShowCardFinish(false, 0);
            }
        }

        for (int i = 0; i < betCount.Length; i++)
        {
            betCount[i].SetActive(false);
        }
    }

    //游戏结束
    public void OnGameOver()
    {
        // Prepares the next round. It shows start and switch-desk and starts the 20 s agree
        // countdown with AgreeTimeOut. HideOnGameOver is rescheduled to 15 s, so cards and results
        // stay visible until then unless start is clicked first.
        timeCount.SetActive(false);

        btnStart.gameObject.SetActive(true);
        btnSwitchDesk.gameObject.SetActive(true);
        btnSwitchDesk_2.gameObject.SetActive(false);

        timeCount.SetActive(true);
        timeCount.GetComponent<TimeCount>().InitTimeCount(20.0f, 0.05f);
        CheckInvoke();
        Invoke("AgreeTimeOut", 20.0f);

        if (IsInvoking("HideOnGameOver"))
        {
            CancelInvoke("HideOnGameOver");
        }

        Invoke("HideOnGameOver", 15.0f);

        // Clears the hog, in-game and reconnect flags, so the next OnUserSeat does its full
        // rebuild.
        isStartHog = false;
        UserInfo.isContinueOnBreak = false;
        isInGame = false;

        lblGameTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Redraws whichever slot holds _userID: slot 0 from UserInfo, slots 1 to 3 from userlist.
    /// coinCount is not read.
    /// </summary>
    public void OnRefreshUserInfo(int _userID, long coinCount)
    {
        if (_userID == userID[0])
        {
            userInfo[0].GetComponent<PnlUserInfo>().RefreshUserInfo(UserInfo.GetUserPhotoName(), UserInfo.userName, UserInfo.userCoinInSiRenNiuNiu);
        }

        if (_userID == userID[1])
        {
            userInfo[1].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + GameBase.Instance.userlist[_userID].bBoy, GameBase.Instance.userlist[_userID].nickName, GameBase.Instance.userlist[_userID].i64Money);
        }

        if (_userID == userID[2])
        {
            userInfo[2].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + GameBase.Instance.userlist[_userID].bBoy, GameBase.Instance.userlist[_userID].nickName, GameBase.Instance.userlist[_userID].i64Money);
        }

        if (_userID == userID[3])
        {
            userInfo[3].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + GameBase.Instance.userlist[_userID].bBoy, GameBase.Instance.userlist[_userID].nickName, GameBase.Instance.userlist[_userID].i64Money);
        }

        // When the local coins fall below roomCoinLimit, the player is stood up and cards and
        // results are cleared after 10 s. Any message tip is closed, and the coin tip opens unless
        // the charge dialog is already open.
        if (UserInfo.userCoinInSiRenNiuNiu < UserInfo.roomCoinLimit)
        {
            Invoke("HideOnGameOver", 10.0f);

            GameBase.Instance.UserStand();

            if (SceneNiuNiu4.Instance.tipMsg.activeSelf)
            {
                SceneNiuNiu4.Instance.tipMsg.SetActive(false);
            }

            if (!SceneNiuNiu4.Instance.dlgCharge.activeSelf)
            {
                SceneNiuNiu4.Instance.tipCoin.SetActive(true);
            }            
        }
    }

    /// <summary>
    /// 游戏结束后隐藏扑克牌效果
    /// </summary>
    void HideOnGameOver()
    {
        // Clears the banker marks and hides every hand and result label. Hands in slots 1 to 3 are
        // also turned back with ResetToBack, while slot 0's hand is only hidden.
        for (int i = 0; i < userInfo.Length; i++)
        {
            userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(false);
        }

        for (int i = 0; i < card.Length; i++)
        {
            card[i].SetActive(false);

            if (i > 0)
            {
                card[i].GetComponent<Card>().ResetToBack();
            }
        }

        for (int i = 0; i < result.Length; i++)
        {
            result[i].SetActive(false);
        }
    }

    //断线恢复
    public void OnWaitForNewGame()
    {
        // Reconnect status between rounds: no round is running, and the local player counts as in.
        isInGame = false;
        isPlayerInGame[0] = true;
    }

    /// <summary>
    /// Reconnect status during the hog or bet phase. With isContinueOnBreak the local player
    /// resumes in the round. Otherwise they watch: start is hidden, btnSwitchDesk_2 is shown and a
    /// wait tip appears. Slots 1 to 3 are rebuilt from userlist by user state, and the phase in
    /// iGameFlag is restored using the remaining time iCallScoreTime.
    /// </summary>
    public void OnWaitForBetOrHogStatus(MSG_GR_R_4_StatusBetOrHog pro)
    {
        isInGame = true;

        if (UserInfo.isContinueOnBreak)
        {
            isPlayerInGame[0] = true;
            userID[0] = UserInfo.userID;
        }
        else
        {
            isPlayerInGame[0] = false;
            userID[0] = UserInfo.userID;
            lblGameTip.gameObject.SetActive(true);
            btnStart.gameObject.SetActive(false);
            btnSwitchDesk.gameObject.SetActive(false);
            btnSwitchDesk_2.gameObject.SetActive(true);
            lblGameTip.text = "当前游戏正在进行，请等待下一局！";
        }
        

        Dictionary<int, UserInfoStruct>.ValueCollection users = GameBase.Instance.userlist.Values;
        foreach (UserInfoStruct user in users)
        {
            if (user.bDeskNO == UserInfo.deskID && user.bDeskStation != UserInfo.chairID)
            {
                if (user.bDeskStation == (UserInfo.chairID + 1) % 4)
                {
                    if (user.bUserState == UserState.USER_CUT_GAME || user.bUserState == UserState.USER_PLAY_GAME)
                    {
                        isPlayerInGame[1] = true;
                    }
                    else
                    {
                        isPlayerInGame[1] = false;
                    }

                    userID[1] = user.dwUserID;

                    userInfo[1].SetActive(true);
                    userInfo[1].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + user.bBoy, user.nickName, user.i64Money);

                }

                if (user.bDeskStation == (UserInfo.chairID + 2) % 4)
                {
                    if (user.bUserState == UserState.USER_CUT_GAME || user.bUserState == UserState.USER_PLAY_GAME)
                    {
                        isPlayerInGame[2] = true;
                    }
                    else
                    {
                        isPlayerInGame[2] = false;
                    }

                    userID[2] = user.dwUserID;

                    userInfo[2].SetActive(true);
                    userInfo[2].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + user.bBoy, user.nickName, user.i64Money);
                }

                if (user.bDeskStation == (UserInfo.chairID + 3) % 4)
                {
                    if (user.bUserState == UserState.USER_CUT_GAME || user.bUserState == UserState.USER_PLAY_GAME)
                    {
                        isPlayerInGame[3] = true;
                    }
                    else
                    {
                        isPlayerInGame[3] = false;
                    }

                    userID[3] = user.dwUserID;

                    userInfo[3].SetActive(true);
                    userInfo[3].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + user.bBoy, user.nickName, user.i64Money);
                }
            }
        }

        // Flag 23 reopens the hog choice. An in-round local player gets the buttons, the cost tip
        // and HogTimeOut; the countdown shows for everyone.
        if (pro.iGameFlag == 23)        //抢庄
        {
            if (isPlayerInGame[0])
            {
                lblGameTip.gameObject.SetActive(true);
                lblGameTip.text = "抢庄需消耗 " + GameNiuNiu4.Instance.grabHogMoney + " 金币";

                btnHog.gameObject.SetActive(true);
                btnGrabHog.gameObject.SetActive(true);
                btnUnHog.gameObject.SetActive(true);
            }

            timeCount.SetActive(true);
            timeCount.GetComponent<TimeCount>().InitTimeCount(pro.iCallScoreTime, 0.05f);
            if (isPlayerInGame[0])
            {
                CheckInvoke();
                Invoke("HogTimeOut", pro.iCallScoreTime);
            }
        }
        else if (pro.iGameFlag == 24)     //下注
        {
            // Under flag 24, the slot of iUpGradePeople becomes banker, with its mark set and
            // stored in hogPos. isHog is set on the game singleton, so the local bet buttons are
            // skipped when this player is banker.
            for (int i = 0; i < 4; i++)
            {
                if (pro.iUpGradePeople == (UserInfo.chairID + i) % 4)
                {
                    hogPos = i;
                    userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(true);
                }
            }
            GameNiuNiu4.Instance.isHog = pro.iUpGradePeople == UserInfo.chairID;

            timeCount.SetActive(true);
            timeCount.GetComponent<TimeCount>().InitTimeCount(pro.iCallScoreTime, 0.05f);
            if (isPlayerInGame[0])
            {
                CheckInvoke();
                Invoke("BetTimeOut", pro.iCallScoreTime);
            }

            // This is the same one-fifth unit as in OnBetBegin, taken from this chair's limit in
            // the reconnect message, and the auto bet's stake. The long value is cast to int
            // before the division.
            int maxCount = (int)pro.iLimitNote[UserInfo.chairID] / 5;
            minBet = maxCount;

            if (!GameNiuNiu4.Instance.isHog && isPlayerInGame[0])
            {                
                if (btnBet[0])
                {
                    btnBet[0].SetActive(true);
                    btnBet[0].GetComponent<BtnBet>().InitBtnBet(maxCount);
                }

                if (btnBet[1])
                {
                    btnBet[1].SetActive(true);
                    btnBet[1].GetComponent<BtnBet>().InitBtnBet(maxCount * 2);
                }

                if (btnBet[2])
                {
                    btnBet[2].SetActive(true);
                    btnBet[2].GetComponent<BtnBet>().InitBtnBet(maxCount * 4);
                }

                if (btnBet[3])
                {
                    btnBet[3].SetActive(true);
                    btnBet[3].GetComponent<BtnBet>().InitBtnBet(maxCount * 5);
                }
            }

            // Restores bet labels for slots 1 to 3 that have a positive total, are in the round
            // and are not the banker's slot. Slot 0's own bet label is not restored on this path.
            for (int i = 1; i < 4; i++)
            {
                if (pro.iTotalNote[(UserInfo.chairID + i) % 4] > 0 && isPlayerInGame[i] && i != hogPos)
                {            
                    betCount[i].SetActive(true);
                    betCount[i].GetComponent<UILabel>().text = pro.iTotalNote[(UserInfo.chairID + i) % 4].ToString();
                }
            }
        }

        SceneNiuNiu4.Instance.tipConnect.SetActive(false);
    }

    /// <summary>
    /// Reconnect status during the show phase. It rebuilds the seats the same way, then loads every
    /// hand from pro.iUserCard in chair order. The local hand is opened with InitShow and the
    /// others start their show. An in-round player gets the show-down button, with ShowDownTimeOut
    /// set to the remaining time.
    /// </summary>
    public void OnWaitForShowCardStatus(MSG_GR_R_4_WaitForShowCard pro)
    {
        isInGame = true;

        if (UserInfo.isContinueOnBreak)
        {
            isPlayerInGame[0] = true;
            userID[0] = UserInfo.userID;
        }
        else
        {
            isPlayerInGame[0] = false;
            userID[0] = UserInfo.userID;
            lblGameTip.gameObject.SetActive(true);
            btnStart.gameObject.SetActive(false);
            btnSwitchDesk.gameObject.SetActive(false);
            btnSwitchDesk_2.gameObject.SetActive(true);
            lblGameTip.text = "当前游戏正在进行，请等待下一局！";
        }

        Dictionary<int, UserInfoStruct>.ValueCollection users = GameBase.Instance.userlist.Values;
        foreach (UserInfoStruct user in users)
        {
            if (user.bDeskNO == UserInfo.deskID && user.bDeskStation != UserInfo.chairID)
            {
                if (user.bDeskStation == (UserInfo.chairID + 1) % 4)
                {
                    if (user.bUserState == UserState.USER_CUT_GAME || user.bUserState == UserState.USER_PLAY_GAME)
                    {
                        isPlayerInGame[1] = true;
                    }
                    else
                    {
                        isPlayerInGame[1] = false;
                    }

                    userID[1] = user.dwUserID;

                    userInfo[1].SetActive(true);
                    userInfo[1].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + user.bBoy, user.nickName, user.i64Money);

                }

                if (user.bDeskStation == (UserInfo.chairID + 2) % 4)
                {
                    if (user.bUserState == UserState.USER_CUT_GAME || user.bUserState == UserState.USER_PLAY_GAME)
                    {
                        isPlayerInGame[2] = true;
                    }
                    else
                    {
                        isPlayerInGame[2] = false;
                    }

                    userID[2] = user.dwUserID;

                    userInfo[2].SetActive(true);
                    userInfo[2].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + user.bBoy, user.nickName, user.i64Money);
                }

                if (user.bDeskStation == (UserInfo.chairID + 3) % 4)
                {
                    if (user.bUserState == UserState.USER_CUT_GAME || user.bUserState == UserState.USER_PLAY_GAME)
                    {
                        isPlayerInGame[3] = true;
                    }
                    else
                    {
                        isPlayerInGame[3] = false;
                    }

                    userID[3] = user.dwUserID;

                    userInfo[3].SetActive(true);
                    userInfo[3].GetComponent<PnlUserInfo>().RefreshUserInfo("photo_" + user.bBoy, user.nickName, user.i64Money);
                }
            }
        }

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                cardsValue[i, j] = pro.iUserCard[i, j];
            }
        }

        for (int i = 0; i < card.Length; i++)
        {
            if (isPlayerInGame[i])
            {
                card[i].SetActive(true);

                for (int j = 0; j < 5; j++)
                {
                    card[i].GetComponent<Card>().cardName[j] = cardsValue[(UserInfo.chairID + i) % 4, j];
                }
            }
        }

        for (int i = 0; i < card.Length; i++)
        {
            if (isPlayerInGame[i])
            {
                if (i == 0)
                {
                    card[i].GetComponent<Card>().InitShow();
                }
                else
                {
                    card[i].gameObject.GetComponent<Card>().ShowCardStart();
                }
            }
        }

        if (isPlayerInGame[0])
        {
            btnShowDown.gameObject.SetActive(true);
        }
        
        timeCount.SetActive(true);
        // The countdown shows the time left, after which the auto show-down fires.
        timeCount.GetComponent<TimeCount>().InitTimeCount(pro.iCallScoreTime, 0.05f);
        if (isPlayerInGame[0])
        {
            CheckInvoke();
            Invoke("ShowDownTimeOut", pro.iCallScoreTime);
        }

        SceneNiuNiu4.Instance.tipConnect.SetActive(false);

        // The banker mark and hogPos are restored before the bet-label loop, which reads hogPos,
        // so this order matters. Unlike the bet-phase path, that loop includes slot 0.
        for (int i = 0; i < 4; i++)
        {
            if (pro.iUpGradePeople == (UserInfo.chairID + i) % 4)
            {
                hogPos = i;
                userInfo[i].GetComponent<PnlUserInfo>().RefreshIsHog(true);
            }
        }

        for (int i = 0; i < 4; i++)
        {
            if (pro.iTotalNote[(UserInfo.chairID + i) % 4] > 0 && isPlayerInGame[i] && i != hogPos)
            {
                betCount[i].SetActive(true);
                betCount[i].GetComponent<UILabel>().text = pro.iTotalNote[(UserInfo.chairID + i) % 4].ToString();
            }
        }
    }

    /// <summary>
    /// Cancels whichever of the four phase timeouts is pending, so an old timeout can't fire during
    /// a later phase. A pending HideOnGameOver is not touched.
    /// </summary>
    void CheckInvoke()
    {
        if (IsInvoking("AgreeTimeOut"))
        {
            CancelInvoke("AgreeTimeOut");
        }

        if (IsInvoking("HogTimeOut"))
        {
            CancelInvoke("HogTimeOut");
        }

        if (IsInvoking("BetTimeOut"))
        {
            CancelInvoke("BetTimeOut");
        }

        if (IsInvoking("ShowDownTimeOut"))
        {
            CancelInvoke("ShowDownTimeOut");
        }
    }

    /// <summary>
    /// Fires 20 s after seating or game over if start was not clicked. It stands the player up,
    /// shows the left-game message, and hides start, switch-desk, prepare flags and the countdown.
    /// If the help dialog is open, its reverse animation plays.
    /// </summary>
    void AgreeTimeOut()
    {
        GameBase.Instance.UserStand();

        SceneNiuNiu4.Instance.tipMsg.SetActive(true);
        SceneNiuNiu4.Instance.tipMsg.GetComponent<TipMSGNiuNiu4>().InitShow("您已离开游戏，请重新开始...");

        btnStart.gameObject.SetActive(false);
        btnSwitchDesk.gameObject.SetActive(false);

        for (int i = 0; i < prepareFlag.Length; i++)
        {
            prepareFlag[i].SetActive(false);
        }

        timeCount.SetActive(false);
        if(SceneNiuNiu4.Instance.dlgHelp.activeSelf)
            SceneNiuNiu4.Instance.dlgHelp.GetComponent<DlgHelp>().ReverseAnim();

        Debug.LogError("准备超时，离开游戏。。。。。。。。。。。。。。");
    }

    //抢庄时间到,自动放弃抢庄
    void HogTimeOut()
    {
        // Sends the same value as the un-hog button and hides the hog buttons. The cost tip is
        // left showing; OnHogFinish hides it.
        GameNiuNiu4.Instance.Hog(0);

        btnHog.gameObject.SetActive(false);
        btnGrabHog.gameObject.SetActive(false);
        btnUnHog.gameObject.SetActive(false);

        timeCount.SetActive(false);

        Debug.LogError("抢庄超时，已自动放弃。。。。。。。。。。。。。。。");
    }

    //下注时间到,自动下最小注
    void BetTimeOut()
    {
        // Sends minBet, the same stake as the first bet button, then hides all bet buttons.
        GameNiuNiu4.Instance.Bet(minBet);

        for (int i = 0; i < btnBet.Length; i++)
        {
            btnBet[i].gameObject.SetActive(false);
        }

        timeCount.SetActive(false);

        Debug.LogError("下注超时，已自动下注。。。。。。。。。。。。。。。");
    }

    //摊牌时间到,自动摊牌
    void ShowDownTimeOut()
    {
        // Reuses the click handler, so the automatic show-down sends the same cards and hides the
        // same button as a manual click.
        OnBtnShowDownClick();

        timeCount.SetActive(false);

        Debug.LogError("摊牌超时，已自动摊牌。。。。。。。。。。。。。。。");
    }
}
