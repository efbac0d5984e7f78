/*
 * Login scene controller and scene-wide singleton that owns the panels, dialogs, tips and audio
 * sources the other panels reach through Instance. On load it makes sure a GameHall object exists,
 * seeds default preferences and applies the music and sound settings. It then either returns
 * straight to the game menu when already connected or starts an auto-login. Auto-login is a chain
 * of GameHall events (connect, send the stored credentials, show the game menu), and isAutoLogin
 * limits that chain to logins this scene began. Each frame it also turns GameHall's
 * connection-error flag into the connection-error tip.
 */
using UnityEngine;

/// <summary> 登录场景. </summary>
public class SceneLogin : MonoBehaviour {

    /// <summary>
    /// Set in Awake by each newly loaded copy of this scene and null before that.
    /// </summary>
    private static SceneLogin _instance;
    /// <summary> 单实例. </summary>
    public static SceneLogin Instance
    {
        get { return _instance; }
    }

    /// <summary> 遮罩图片动画. </summary>
    public GameObject shadeAnim;

    public GameObject pnlMain;
    public GameObject pnlGameMenu;
    public GameObject pnlMenu;
    public GameObject pnlGameGrid;
    public GameObject pnlRoomGrid;

    public GameObject dlgLogin;
    public GameObject dlgRegister;
    public GameObject dlgHelp;
    public GameObject dlgCharge;
    public GameObject dlgSetting;
    public GameObject dlgUserInfo;
    public GameObject dlgUserPassword;
    public GameObject dlgSafeBox;
    public GameObject dlgSafeBoxPassword;
    public GameObject dlgVersionUpdate;

    public GameObject tipMSG;
    public GameObject tipConnect;
    public GameObject tipConnectError;
    public GameObject tipMobileCode;

    public GameObject btnEnterGameNiuNiu2;
    public GameObject btnEnterGameNiuNiu4;
    public GameObject btnEnterGameNiuNiuTongBi;
    public GameObject btnEnterGameFish;

    public UILabel lblDebug;

    public GameObject gameHall;

    public AudioSource audioSound;
    public AudioSource audioMusic;
    public AudioClip audioBgHall;

    [HideInInspector]
    public string userName;
    [HideInInspector]
    public string userPassword;

    /// <summary>
    /// Set when an auto-login connect starts and cleared by its first login reply, so the connect
    /// and success handlers ignore logins started from the dialogs.
    /// </summary>
    private bool isAutoLogin;

    private void Awake()
    {
        // Start and Update read GameHall.Instance, so the hall is created here first. Unity names
        // instantiated copies with a (Clone) suffix, which lets a reload of this scene find an
        // existing hall instead of adding a second one.
        _instance = this;
        //初始化大厅
        if (!GameObject.Find("GameHall(Clone)"))
            Instantiate(gameHall, Vector3.zero, Quaternion.identity);
        //初始化玩家数据
        if (!PlayerPrefs.HasKey("userName"))
        {
            // Defaults are written only on first run, detected by the missing userName key: music,
            // sound and remember-password on, auto-login off.
            PlayerPrefs.SetString("userName", string.Empty);
            PlayerPrefs.SetString("userPasswor", string.Empty);
            PlayerPrefs.SetInt("isMusicOpen", 1);
            PlayerPrefs.SetInt("isSoundOpen", 1);
            PlayerPrefs.SetInt("isRememberPassword", 1);
            PlayerPrefs.SetInt("isAutoLogin", 0);
        }
    }

    void Start()
    {
        InitGameSetting();
        PlayBgMusic(audioBgHall, true);
        InitNetEvent();
        //初始化所有动画回调
        EventDelegate.Add(shadeAnim.GetComponent<TweenAlpha>().onFinished, OnAnimFinish);
    }

    void Update()
    {
        //连接错误处理
        if (GameHall.Instance.isConnectError)
        {
            // Clearing the flag after showing the error tip means each raised error shows the tip
            // once, closing any message or connecting tip that was open.
            SceneLogin.Instance.tipMSG.SetActive(false);
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipConnectError.SetActive(true);
            GameHall.Instance.isConnectError = false;
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // UserInfo.isFocus marks a pending return to a game: when focus comes back, the selected
        // game's scene is loaded and the flag is cleared so this happens once.
        if (focusStatus && UserInfo.isFocus == true)
        {
            switch (UserInfo.gameSelected)
            {
                case Game.NiuNiu2:
                    Application.LoadLevel("SceneNiuNiu2");
                    break;
                case Game.NiuNiu4:
                    Application.LoadLevel("SceneNiuNiu4");
                    break;
                case Game.NiuNiuTongBi:
                    Application.LoadLevel("SceneNiuNiuTongBi");
                    break;
                case Game.FishGame:
                    Application.LoadLevel("SceneFishGame");
                    break;
            }
            UserInfo.isFocus = false;
        }
    }

    void InitGameSetting()
    {
        //初始化玩家设置
        if (PlayerPrefs.HasKey("isMusicOpen"))
        {
            // Stored values other than 0 and 1 leave the current UserInfo flags unchanged.
            int tmp_isMusicOpen = PlayerPrefs.GetInt("isMusicOpen");
            int tmp_isSoundOpen = PlayerPrefs.GetInt("isSoundOpen");
            switch (tmp_isMusicOpen)
            {
                case 0:
                    UserInfo.isMusicOpen = false;
                    break;
                case 1:
                    UserInfo.isMusicOpen = true;
                    break;
            }
            switch (tmp_isSoundOpen)
            {
                case 0:
                    UserInfo.isSoundOpen = false;
                    break;
                case 1:
                    UserInfo.isSoundOpen = true;
                    break;
            }
        }
        else
        {
            PlayerPrefs.SetInt("isMusicOpen", 1);
            PlayerPrefs.SetInt("isSoundOpen", 1);
        }
        //切换房间到登陆操作
        if (UserInfo.isConnect)
        {
            // Already connected, so the login panel is skipped and the selected game's entry
            // button is clicked in code, as if the player had pressed it.
            pnlMain.SetActive(false);
            pnlGameMenu.SetActive(true);
            switch (UserInfo.gameSelected)
            {
                case Game.NiuNiu2:
                    btnEnterGameNiuNiu2.GetComponent<BtnGame>().OnBtnClick();
                    break;
                case Game.NiuNiu4:
                    btnEnterGameNiuNiu4.GetComponent<BtnGame>().OnBtnClick();
                    break;
                case Game.NiuNiuTongBi:
                    btnEnterGameNiuNiuTongBi.GetComponent<BtnGame>().OnBtnClick();
                    break;
                case Game.FishGame:
                    btnEnterGameFish.GetComponent<BtnGame>().OnBtnClick();
                    break;
            }
        }
        //连接成功之后自动登录
        if (!UserInfo.isSwitchUser && PlayerPrefs.GetInt("isAutoLogin") == 1 && 
            PlayerPrefs.GetInt("isRememberPassword") == 1 && !UserInfo.isConnect)
        {
            // Auto-login needs both auto-login and remember-password set and is skipped after a
            // user switch or while connected. Setting isAutoLogin arms OnConnectServerSuccess to
            // send the stored credentials once the connection is up.
            GameHall.Instance.ConnectToServer(UserInfo.URL, UserInfo.Port);
            Instance.tipConnect.SetActive(true);
            Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在建立网络连接...");
            UserInfo.isSwitchUser = false;
            isAutoLogin = true;
        }
    }

    void InitNetEvent()
    {
        GameHall.Instance.OnLoginSuccessEvent += OnLoginSuccess;
        GameHall.Instance.OnLoginFailEvent += OnLoginFail;
        GameHall.Instance.OnLoginUnlocalEvent += OnLoginUnlocal;
        GameHall.Instance.OnLoginLockEvent += OnLoginLock;
        GameHall.Instance.connectSuccessEvent += OnConnectServerSuccess;
        GameHall.Instance.receiveUserCoinEvent += OnReceiveUserCoin;
        GameHall.Instance.getVersionEvent += OnGetVersionMSG;
        GameHall.Instance.loginLockMobileCodeEvent += OnLoginLockMobileCode;
    }

    void OnDestroy()
    {
        GameHall.Instance.OnLoginSuccessEvent -= OnLoginSuccess;
        GameHall.Instance.OnLoginFailEvent -= OnLoginFail;
        GameHall.Instance.OnLoginUnlocalEvent -= OnLoginUnlocal;
        GameHall.Instance.OnLoginLockEvent -= OnLoginLock;
        GameHall.Instance.connectSuccessEvent -= OnConnectServerSuccess;
        GameHall.Instance.receiveUserCoinEvent -= OnReceiveUserCoin;
        GameHall.Instance.getVersionEvent -= OnGetVersionMSG;
        GameHall.Instance.loginLockMobileCodeEvent -= OnLoginLockMobileCode;
    }

    /// <summary> 播放背景音乐. </summary>
    public void PlayBgMusic(AudioClip clip, bool isLoop)
    {
        // With music off the current track is stopped, so calling this again after toggling the
        // setting takes effect.
        if (UserInfo.isMusicOpen)
        {
            audioMusic.clip = clip;
            audioMusic.loop = isLoop;
            audioMusic.Play();
        }
        else
            audioMusic.Stop();
    }

    /// <summary> 播放音效. </summary>
    public void PlaySound(AudioClip clip)
    {
        // PlayOneShot lets clicks overlap instead of cutting each other off; nothing plays while
        // sound is off.
        if (UserInfo.isSoundOpen)
            audioSound.PlayOneShot(clip);
    }

    /// <summary> 连接服务器成功. </summary>
    public void OnConnectServerSuccess()
    {
        // Acts only on a connection this scene opened for auto-login. The stored name and password
        // are sent with an empty mobile code, and the tip switches to its logging-in text.
        if (PlayerPrefs.GetInt("isAutoLogin") == 1 && PlayerPrefs.GetInt("isRememberPassword") == 1 && isAutoLogin == true)
        {
            Debug.LogError("连接服务器成功 SceneLogin");
            userName = PlayerPrefs.GetString("userName");
            userPassword = PlayerPrefs.GetString("userPassword");
            GameHall.Instance.Login(userName, userPassword, string.Empty);
            Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在登录服务器...");
        }
    }

    /// <summary> 登陆成功. </summary>
    public void OnLoginSuccess()
    {
        // Ends the auto-login chain: the game menu replaces the main panel, the connecting tip
        // closes, and the shade, menu and game grid play their entry animations.
        if (PlayerPrefs.GetInt("isAutoLogin") == 1 && PlayerPrefs.GetInt("isRememberPassword") == 1 && isAutoLogin == true)
        {
            SceneLogin.Instance.pnlGameMenu.SetActive(true);
            SceneLogin.Instance.pnlMain.SetActive(false);
            SceneLogin.Instance.tipConnect.SetActive(false);
            isAutoLogin = false;
            SceneLogin.Instance.PlayAnim();
            Instance.pnlMenu.GetComponent<PnlMenu>().PlayAnim();
            Instance.pnlGameGrid.GetComponent<PnlGameGrid>().PlayAnim();
        }
    }

    /// <summary> 登陆失败. </summary>
    public void OnLoginFail(string str)
    {
        // The failure handlers check only the two preferences, not isAutoLogin. Each closes the
        // connecting tip, shows the server text with the warning icon and disarms auto-login.
        if (PlayerPrefs.GetInt("isAutoLogin") == 1 && PlayerPrefs.GetInt("isRememberPassword") == 1)
        {
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);
            isAutoLogin = false;
        }
    }

    /// <summary> 用户名不存在. </summary>
    public void OnLoginUnlocal(string str)
    {
        if (PlayerPrefs.GetInt("isAutoLogin") == 1 && PlayerPrefs.GetInt("isRememberPassword") == 1)
        {
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);
            isAutoLogin = false;
        }
    }

    /// <summary> 账户锁定. </summary>
    public void OnLoginLock(string str)
    {
        if (PlayerPrefs.GetInt("isAutoLogin") == 1 && PlayerPrefs.GetInt("isRememberPassword") == 1)
        {
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);
            isAutoLogin = false;
        }
    }

    /// <summary> 验证码. </summary>
    public void OnLoginLockMobileCode(string str)
    {
        // The code dialog replaces the connecting tip, and its own handlers finish the login after
        // a code is entered.
        if (PlayerPrefs.GetInt("isAutoLogin") == 1 && PlayerPrefs.GetInt("isRememberPassword") == 1)
        {
            tipConnect.SetActive(false);
            tipMobileCode.SetActive(true);
            isAutoLogin = false;
        }
    }

    /// <summary> 收到玩家赠送金币. </summary>
    public void OnReceiveUserCoin(string userName, long totalCount, long actualCount)
    {
        // Shown only while this scene object is active. A totalCount of 100000 and an actualCount
        // of 98000 read as 100,000 and 98,000.
        if (this.gameObject.activeSelf)
        {
            tipMSG.SetActive(true);
            string strMsg = "收到玩家:" + userName + " 赠送金币 " + string.Format("{0:n}", totalCount).Split('.')[0] + "，扣除手续费后，实际到账:" + string.Format("{0:n}", actualCount).Split('.')[0];
            tipMSG.GetComponent<TipMSG>().InitTip(strMsg, false);
        }
    }

    /// <summary> 收到更新信息. </summary>
    public void OnGetVersionMSG(bool isForceUpdate)
    {
        // The update dialog is optional in the scene; without it the version message is ignored.
        if (dlgVersionUpdate != null)
        {
            dlgVersionUpdate.SetActive(true);
            dlgVersionUpdate.GetComponent<DlgVersionUpdate>().InitShow(isForceUpdate);
        }
    }

    public void PlayAnim()
    {
        shadeAnim.GetComponent<TweenAlpha>().PlayForward();
    }

    public void OnAnimFinish()
    {
        // The same finish callback fires after both directions. Alpha above 0.9 means the fade-in
        // just ended, so the shade fades back out; after the reverse the alpha is low and nothing
        // more plays.
        if (shadeAnim.GetComponent<UISprite>().alpha > 0.9f)
        {
            shadeAnim.GetComponent<TweenAlpha>().PlayReverse();
        }
    }

}
