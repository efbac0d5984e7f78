/*
 * Login panel that restores the saved user name and the remember-password and auto-login choices
 * from PlayerPrefs on each enable. On Login it either connects to the server first or logs in
 * directly through GameHall. The isLogin flag marks a request made from this panel; each GameHall
 * callback acts only while that flag is set and the object is active, then clears it, so results
 * it did not ask for are ignored. On success it saves the name, fills UserInfo, tweens out and
 * brings up the game menu; on failure it swaps the connect tip for a message. Subscriptions made
 * in Start are removed in OnDestroy.
 */
using UnityEngine;

public class DlgLogin : MonoBehaviour {

    public GameObject bg;
    public GameObject logo;
    public GameObject sptGirl;
    public UIButton btnLogin;
    public UIButton btnRegister;
    public UIButton btnRememberPassword;
    public UIButton btnAutoLogin;
    public UIInput inputUserName;
    public UIInput inputPassword;
    public AudioClip btn_1;

    private bool isLogin;
    /// <summary>
    /// Static, so the logo's target position is captured once from the first instance and reused by
    /// every later instance.
    /// </summary>
    private static bool isTweenInit = false;
    private static Vector3 toPos;

    private string userName = "gfgaregdfcgadfga";
    private string userPassword = "gafghsfdhdfhtsgr";


    void Start() {
        InitUIEvent();
        InitNetEvent();

        // PlayLogoAnim runs 0.1 s later and, on first use, reads the logo's current local position
        // as the tween target.
        Invoke("PlayLogoAnim", 0.1f);
    }

    void OnEnable() {
        InitPanelShow();
    }

    void OnDestroy() {
        CancelNetEvent();
    }

    void PlayLogoAnim() {
        if (!isTweenInit) {
            toPos = logo.transform.localPosition;
            isTweenInit = true;
        }
        logo.GetComponent<TweenPosition>().to = toPos;
        PlayAnim();
    }

    #region Init
    private void InitPanelShow() {
        inputUserName.value = PlayerPrefs.GetString("userName");

        // A missing key reads as 0, which hides the checkmark and clears the password. Values
        // other than 0 or 1 match no case and leave the field as it is.
        switch (PlayerPrefs.GetInt("isRememberPassword")) {
            case 0:
                btnRememberPassword.transform.FindChild("Sprite").gameObject.SetActive(false);
                inputPassword.value = string.Empty;
                break;
            case 1:
                btnRememberPassword.transform.FindChild("Sprite").gameObject.SetActive(true);
                inputPassword.value = PlayerPrefs.GetString("userPassword");
                break;
        }

        switch (PlayerPrefs.GetInt("isAutoLogin")) {
            case 0:
                btnAutoLogin.transform.FindChild("Sprite").gameObject.SetActive(false);
                break;
            case 1:
                btnAutoLogin.transform.FindChild("Sprite").gameObject.SetActive(true);
                break;
        }
    }

    private void InitUIEvent() {
        EventDelegate.Add(btnLogin.onClick, OnBtnLoginClick);
        EventDelegate.Add(btnRegister.onClick, OnBtnRegisterClick);
        EventDelegate.Add(btnAutoLogin.onClick, OnBtnAutoLoginClick);
        EventDelegate.Add(btnRememberPassword.onClick, OnBtnRememberPasswordClick);
    }
    #endregion

    #region BtnClick
    public void OnBtnLoginClick() {
        // An empty input keeps the previously held name or password instead of overwriting it.
        if (inputUserName.value.Length > 0) {
            userName = inputUserName.value;
            SceneLogin.Instance.userName = userName;
        }

        if (inputPassword.value.Length > 0) {
            userPassword = inputPassword.value;
            SceneLogin.Instance.userPassword = userPassword;
        }

        // Without a connection, only ConnectToServer is called here; the login request is sent
        // later by OnConnectServerSuccess, which depends on isLogin being set below.
        if (!UserInfo.isConnect) {
            GameHall.Instance.ConnectToServer(UserInfo.URL, UserInfo.Port);
            SceneLogin.Instance.tipConnect.SetActive(true);
            SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在建立网络连接...");
        }
        else {
            GameHall.Instance.Login(userName, userPassword, string.Empty);

            SceneLogin.Instance.tipConnect.SetActive(true);
            SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在登录服务器...");
        }

        // Set after the request so the GameHall callbacks below accept the next result.
        isLogin = true;

        SceneLogin.Instance.PlaySound(btn_1);
    }

    public void OnBtnRegisterClick() {
        ReverseAnim();

        SceneLogin.Instance.PlayAnim();
        SceneLogin.Instance.dlgRegister.SetActive(true);

        // The register dialog's intro plays 0.3 s later, after this panel has started its reverse
        // tweens.
        SceneLogin.Instance.dlgRegister.GetComponent<DlgRegister>().InvokeAnim("PlayAnim", 0.3f);

        SceneLogin.Instance.PlaySound(btn_1);
    }

    public void OnBtnAutoLoginClick() {
        // Toggles the stored flag between 0 and 1 and mirrors it in the checkmark; any stored
        // value other than 1 counts as off.
        if (PlayerPrefs.GetInt("isAutoLogin") == 1) {
            PlayerPrefs.SetInt("isAutoLogin", 0);
            btnAutoLogin.transform.FindChild("Sprite").gameObject.SetActive(false);
        }
        else {
            PlayerPrefs.SetInt("isAutoLogin", 1);
            btnAutoLogin.transform.FindChild("Sprite").gameObject.SetActive(true);
        }
    }

    public void OnBtnRememberPasswordClick() {

        // Only affects later saves: OnLoginSuccess writes the password only while this flag is 1,
        // and nothing here removes a password that is already stored.
        if (PlayerPrefs.GetInt("isRememberPassword") == 1) {
            PlayerPrefs.SetInt("isRememberPassword", 0);
            btnRememberPassword.transform.FindChild("Sprite").gameObject.SetActive(false);
        }
        else {
            PlayerPrefs.SetInt("isRememberPassword", 1);
            btnRememberPassword.transform.FindChild("Sprite").gameObject.SetActive(true);
        }
    }
    #endregion

    #region NetEeent
    private void InitNetEvent() {
        GameHall.Instance.OnLoginSuccessEvent += OnLoginSuccess;
        GameHall.Instance.OnLoginFailEvent += OnLoginFail;
        GameHall.Instance.OnLoginUnlocalEvent += OnLoginUnlocal;
        GameHall.Instance.OnLoginLockEvent += OnLoginLock;
        GameHall.Instance.connectSuccessEvent += OnConnectServerSuccess;
        GameHall.Instance.loginLockMobileCodeEvent += OnLoginLockMobileCode;
    }

    private void CancelNetEvent() {
        GameHall.Instance.OnLoginSuccessEvent -= OnLoginSuccess;
        GameHall.Instance.OnLoginFailEvent -= OnLoginFail;
        GameHall.Instance.OnLoginUnlocalEvent -= OnLoginUnlocal;
        GameHall.Instance.OnLoginLockEvent -= OnLoginLock;
        GameHall.Instance.connectSuccessEvent -= OnConnectServerSuccess;
        GameHall.Instance.loginLockMobileCodeEvent -= OnLoginLockMobileCode;
    }

    public void OnConnectServerSuccess() {
        // Continues only a login this panel started; connects set off elsewhere are ignored.
        if (gameObject.activeSelf && isLogin) {
            GameHall.Instance.Login(userName, userPassword, string.Empty);

            SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在登录服务器...");
        }
    }

    public void OnLoginSuccess() {
        if (gameObject.activeSelf && isLogin) {
            PlayerPrefs.SetString("userName", userName);

            // The user name is always saved, but the password only when remember-password is on.
            if (PlayerPrefs.GetInt("isRememberPassword") == 1) {
                PlayerPrefs.SetString("userPassword", userPassword);
            }

            UserInfo.userAccount = userName;
            UserInfo.userPassword = userPassword;

            ReverseAnim();
            SceneLogin.Instance.PlayAnim();

            // The main panel hides 0.3 s later, while the game menu is activated now and its
            // panels animate in after the same delay.
            Invoke("Hide", 0.3f);

            SceneLogin.Instance.pnlGameMenu.SetActive(true);
            SceneLogin.Instance.pnlMenu.GetComponent<PnlMenu>().InvokeMethod("PlayAnim", 0.3f);
            SceneLogin.Instance.pnlGameGrid.GetComponent<PnlGameGrid>().Invoke("PlayAnim", 0.3f);

            SceneLogin.Instance.tipConnect.SetActive(false);

            isLogin = false;
        }
    }

    /// <summary>
    /// Fail, unlocal and lock results are handled the same way: the connect tip is replaced by the
    /// given string shown through TipMSG, and isLogin is cleared, so a new click is needed to
    /// retry.
    /// </summary>
    public void OnLoginFail(string str) {
        if (gameObject.activeSelf && isLogin) {
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);

            isLogin = false;
        }
    }

    public void OnLoginUnlocal(string str) {
        if (gameObject.activeSelf && isLogin) {
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);

            isLogin = false;
        }
    }

    public void OnLoginLock(string str) {
        if (gameObject.activeSelf && isLogin) {
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);

            isLogin = false;
        }
    }

    /// <summary>
    /// This case opens the mobile-code tip instead of a text message, and the message argument is
    /// not used.
    /// </summary>
    public void OnLoginLockMobileCode(string msg) {
        if (gameObject.activeSelf && isLogin) {
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMobileCode.SetActive(true);

            isLogin = false;
        }
    }
    #endregion

    void Hide() {
        SceneLogin.Instance.pnlMain.SetActive(false);
    }

    #region Anim
    /// <summary>
    /// Lets other panels schedule one of this panel's methods by name, as this panel does with
    /// DlgRegister.
    /// </summary>
    public void InvokeAnim(string methodStr, float time) {
        Invoke(methodStr, time);
    }

    public void PlayAnim() {
        bg.GetComponent<TweenPosition>().PlayForward();
        logo.GetComponent<TweenPosition>().PlayForward();
        sptGirl.GetComponent<TweenPosition>().PlayForward();
    }

    public void ReverseAnim() {
        bg.GetComponent<TweenPosition>().PlayReverse();
        logo.GetComponent<TweenPosition>().PlayReverse();
        sptGirl.GetComponent<TweenPosition>().PlayReverse();
    }

    public void ResetAnim() {
        bg.GetComponent<TweenPosition>().ResetToBeginning();
        logo.GetComponent<TweenPosition>().ResetToBeginning();
        sptGirl.GetComponent<TweenPosition>().ResetToBeginning();
    }
    #endregion
}
