/*
 * Runs the account-registration dialog on the login screen, validating the typed fields and then
 * driving a connect, register and login sequence through the GameHall singleton. A confirm click
 * copies the Android input values into private fields and runs the local checks. If they pass, it
 * either registers directly or connects first and registers from the connect-success callback.
 * Registration success saves the profile and logs in, and login success swaps to the game menu.
 * GameHall events are subscribed in Start and removed in OnDestroy, and each handler acts only
 * while this dialog is active.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class DlgRegister : MonoBehaviour {

    public GameObject bg_android;
    public GameObject bg_ios;

    public UIButton btnConfirm;
    public UIButton btnCancel;

    /// <summary>
    /// Confirm reads its values from this Android set; in this class the iOS fields below only
    /// receive click handlers.
    /// </summary>
    public UIInput inputAccount_android;
    public UIInput inputPassword_android;
    public UIInput inputRepassword_android;
    public UIInput inputUserName_android;
    public UIInput inputUserPhoneNum_android;

    public UIInput inputAccount_ios;
    public UIInput inputPassword_ios;
    public UIInput inputRepassword_ios;
    public UIInput inputUserName_ios;

    public AudioClip btn_1;

    /// <summary>
    /// Filled from the inputs on each confirm and kept so the later connect-success callback can
    /// register with the same values.
    /// </summary>
    private string userAccount;
    private string userName;
    private string userPassword;
    private string userPhoneNum;
    private string rePassword;
    /// <summary>
    /// Set when a valid confirm starts a connect or register; register success or failure clears
    /// it. OnConnectServerSuccess registers only while it is true, so a connection made for another
    /// purpose does not send a registration.
    /// </summary>
    private bool isLogin;//用于刷新

    private void Start()
    {
        // The UI and network hooks are added once per object lifetime. Pairing InitNetEvent with
        // CancelNetEvent in OnDestroy keeps the GameHall singleton from calling into a destroyed
        // dialog.
        InitUIEvent();
        InitNetEvent();  
    }
    private void OnDestroy()
    {
        CancelNetEvent();
    }
    
    //按钮单击事件
    private void InitUIEvent()
    {
        // The iOS inputs are wired to the same handlers as the Android ones.
        EventDelegate.Add(btnConfirm.onClick, OnBtnConfirmClick); 
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);

        EventDelegate.Add(inputAccount_android.transform.GetComponent<UIButton>().onClick, OnBtnInputAccountClick);
        EventDelegate.Add(inputUserName_android.transform.GetComponent<UIButton>().onClick, OnBtnInputNameCilck);
        EventDelegate.Add(inputUserPhoneNum_android.transform.GetComponent<UIButton>().onClick, OnBtnInputPhoneNumClick);
        EventDelegate.Add(inputPassword_android.transform.GetComponent<UIButton>().onClick, OnBtnInputPasswordClick);
        EventDelegate.Add(inputRepassword_android.transform.GetComponent<UIButton>().onClick, OnBtnInputRepasswordClick);


        EventDelegate.Add(inputAccount_ios.transform.GetComponent<UIButton>().onClick, OnBtnInputAccountClick);
        EventDelegate.Add(inputUserName_ios.transform.GetComponent<UIButton>().onClick, OnBtnInputNameCilck);
        EventDelegate.Add(inputPassword_ios.transform.GetComponent<UIButton>().onClick, OnBtnInputPasswordClick);
        EventDelegate.Add(inputRepassword_ios.transform.GetComponent<UIButton>().onClick, OnBtnInputRepasswordClick);

        // onFinished fires when the tween ends in either direction, so OnAnimFinish decides from
        // the scale whether to hide.
        EventDelegate.Add(transform.GetComponent<TweenScale>().onFinished, OnAnimFinish);

        
        // Only the Android background is left visible.
        bg_android.SetActive(true);
        bg_ios.SetActive(false);
    }
    public void OnBtnConfirmClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);

        userAccount = inputAccount_android.value;
        userPhoneNum = inputUserPhoneNum_android.value;
        userName = inputUserName_android.value;
        userPassword = inputPassword_android.value;
        rePassword = inputRepassword_android.value;

        bool isPass = true;//信息是否符合要求

        // Checks run in order: password match (and, only when both entries match, password length
        // 6 to 20), account length 6 to 20, nickname length 3 to 20, an 11-character phone field,
        // and then the password pattern. Each failure opens the shared tip only if it is hidden.
        // So when the tip starts hidden, only the first failure is shown, and later failures see
        // it active and skip.
        if (!string.Equals(userPassword, rePassword))
        {
            if (!SceneLogin.Instance.tipMSG.activeSelf)
            {
                SceneLogin.Instance.tipMSG.SetActive(true);
                SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("两次密码不一致", true);
                isPass = false;
            }
        }
        else if (userPassword.Length < 6 || userPassword.Length > 20)//新密码不能小于6位 不能大于20位
        {
            if (!SceneLogin.Instance.tipMSG.activeSelf)
            {
                SceneLogin.Instance.tipMSG.SetActive(true);
                SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("密码必须由6—20位字母和数字组成", true);
                isPass = false;
            }
        }

        if (userAccount.Length < 6 || userAccount.Length > 20)
        {
            if (!SceneLogin.Instance.tipMSG.activeSelf)
            {
                SceneLogin.Instance.tipMSG.SetActive(true);
                SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("账号必须由6—20位字母和数字组成", true);
                isPass = false;
            }
        }

        if (userName.Length<3 || userName.Length > 20)
        {
            if (!SceneLogin.Instance.tipMSG.activeSelf)
            {
                SceneLogin.Instance.tipMSG.SetActive(true);
                SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("用户昵称必须由6—20位字符组成", true);
                isPass = false;
            }
        }

        // Only the character count is tested at this step; any 11-character entry passes it.
        if (userPhoneNum.Length!=11)
        {
            if (!SceneLogin.Instance.tipMSG.activeSelf)
            {
                SceneLogin.Instance.tipMSG.SetActive(true);
                SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("安全密码必须由11位纯数字组成，建议填写手机号码", true);
                isPass = false;
            }
        }

        // The pattern allows only ASCII letters and digits, at least 6 of them. The two lookaheads
        // reject a string made only of non-digits and a string without a lowercase letter. For
        // example, abc123 passes, while abcdef (no digit) and ABC123 (no lowercase) fail.
        if (!Regex.IsMatch(userPassword, "^(?!\\D+$)(?![^a-z]+$)[a-zA-Z\\d]{6,}$"))
        {
            if (!SceneLogin.Instance.tipMSG.activeSelf)
            {
                SceneLogin.Instance.tipMSG.SetActive(true);
                SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("密码必须由字母和数字组成", true);
                isPass = false;
            }
        }

        if (isPass)//以上检查都通过了
        {
            // When not connected, the registration waits. The connect request goes out now, and
            // OnConnectServerSuccess sends Register with the fields stored above once
            // connectSuccessEvent arrives.
            if (!UserInfo.isConnect)
            {
                GameHall.Instance.ConnectToServer(UserInfo.URL, UserInfo.Port);
                SceneLogin.Instance.tipConnect.SetActive(true);
                SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在连接服务器...");
            }
            else
            {
                GameHall.Instance.Register(userAccount, userName, userPassword, userPhoneNum);
                SceneLogin.Instance.tipConnect.SetActive(true);
                SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在注册帐号...");
            }
            isLogin = true;
        }
    }
    public void OnBtnCancelClick()
    {
        // The register dialog shrinks at once, while the login dialog's grow animation is started
        // by name after 0.3 s.
        ReverseAnim();
        SceneLogin.Instance.PlayAnim();
        SceneLogin.Instance.dlgLogin.GetComponent<DlgLogin>().InvokeAnim("PlayAnim", 0.3f);
        SceneLogin.Instance.PlaySound(btn_1);
    }


    public void OnBtnInputAccountClick()
    {
        // Tapping an input hides its lblTip child; every handler here acts on the Android input of
        // the same role.
        inputAccount_android.transform.FindChild("lblTip").gameObject.SetActive(false);
        SceneLogin.Instance.PlaySound(btn_1);
    }
    public void OnBtnInputNameCilck()
    {
        inputUserName_android.transform.FindChild("lblTip").gameObject.SetActive(false);
        SceneLogin.Instance.PlaySound(btn_1);
    }
    public void OnBtnInputPhoneNumClick()
    {
        inputUserPhoneNum_android.transform.FindChild("lblTip").gameObject.SetActive(false);
        SceneLogin.Instance.PlaySound(btn_1);
    }
    public void OnBtnInputPasswordClick()
    {
        inputPassword_android.transform.FindChild("lblTip").gameObject.SetActive(false);
        SceneLogin.Instance.PlaySound(btn_1);
    }
    public void OnBtnInputRepasswordClick()
    {
        inputRepassword_android.transform.FindChild("lblTip").gameObject.SetActive(false);
        SceneLogin.Instance.PlaySound(btn_1);
    }

    public void OnAnimFinish()
    {
        // A tween that ends with an x scale under 0.6 hides the dialog; ending at a larger scale
        // leaves it shown.
        if (transform.localScale.x < 0.6f)
        {
            gameObject.SetActive(false);
        }
    }
    //网络事件
    private void InitNetEvent()
    {
        // GameHall raises these events to every subscriber, and subscriptions stay in place while
        // the dialog is hidden. That is why each handler first checks gameObject.activeSelf.
        GameHall.Instance.registerSuccessEvent += OnRegisterSuccess;
        GameHall.Instance.registerFailEvent += OnRegisterFail;
        GameHall.Instance.connectSuccessEvent += OnConnectServerSuccess;
        GameHall.Instance.OnLoginSuccessEvent += OnLoginSuccess;
    }
    private void CancelNetEvent()
    {
        GameHall.Instance.registerSuccessEvent -= OnRegisterSuccess;
        GameHall.Instance.registerFailEvent -= OnRegisterFail;
        GameHall.Instance.connectSuccessEvent -= OnConnectServerSuccess;
        GameHall.Instance.OnLoginSuccessEvent -= OnLoginSuccess;
    }

    public void OnConnectServerSuccess()
    {
        // Both conditions are needed: the dialog must be showing and a registration must be
        // pending from OnBtnConfirmClick.
        if (gameObject.activeSelf && isLogin)
        {
            Debug.LogError("连接服务器成功 DlgRegister");
            GameHall.Instance.Register(userAccount, userName, userPassword, userPhoneNum);
            SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在注册帐号...");
        }
    }
    public void OnRegisterSuccess()
    {
        if (gameObject.activeSelf)
        {
            // The stored key named userName holds the account, not the nickname.
            UserInfo.userName = userName;
            UserInfo.userAccount = userAccount;
            UserInfo.userPhoneNum = userPhoneNum;
            UserInfo.userPassword = userPassword;

            PlayerPrefs.SetString("userName", userAccount);
            // The password is persisted only when the saved remember flag equals 1.
            if (PlayerPrefs.GetInt("isRememberPassword")==1)
            {
                PlayerPrefs.SetString("userPassword", userPassword);
            }

            // Logs in straight away with the new credentials; OnLoginSuccess continues when
            // GameHall reports success.
            GameHall.Instance.Login(userAccount, userPassword, string.Empty);//登录游戏服务器
            SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("正在登录服务器...");
            isLogin = false;

            // Per-game coin totals start at zero for the new account.
            UserInfo.userCoinInLiangRenNiuNiu = 0;
            UserInfo.userCoinInSiRenNiuNiu = 0;
            UserInfo.userCoinInTongBiNiuNiu = 0;
            UserInfo.userCoinFishGame = 0;
        }
    }
    public void OnRegisterFail(string str)
    {
        if (gameObject.activeSelf)
        {
            // Replaces the progress panel with the server's message; clearing isLogin stops a
            // later connect event from registering again.
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);
            isLogin = false;
        }
    }

    //登录成功
    public void OnLoginSuccess()
    {
        // The login panel is swapped for the game menu and this dialog shrinks. After 0.3 s, Hide
        // resets the tween so the next PlayForward starts from the beginning. The menu and game
        // grid start their intro animations on the same 0.3 s delay.
        if (gameObject.activeSelf)
        {
            SceneLogin.Instance.pnlMain.SetActive(false);
            SceneLogin.Instance.pnlGameMenu.SetActive(true);
            SceneLogin.Instance.tipConnect.SetActive(false);
            PlayAnim();
            SceneLogin.Instance.PlayAnim();
            Invoke("Hide", 0.3f);

            SceneLogin.Instance.pnlGameMenu.SetActive(true);//游戏菜单面板需要被激活后才能初始化
            SceneLogin.Instance.pnlMenu.GetComponent<PnlMenu>().InvokeMethod("PlayAnim", 0.3f);
            SceneLogin.Instance.pnlGameGrid.GetComponent<PnlGameGrid>().Invoke("PlayAnim", 0.3f);
        }
    }

    private void Hide()
    {
        ResetAnim();
        SceneLogin.Instance.pnlMain.SetActive(false);
    }

    /// <summary>
    /// Calls a method of this component by name after the delay in seconds. The string must match a
    /// method declared here, such as PlayAnim.
    /// </summary>
    public void InvokeAnim(string methodStr, float time) { Invoke(methodStr, time); }
    public void PlayAnim() { GetComponent<TweenScale>().PlayForward(); }
    public void ReverseAnim() { GetComponent<TweenScale>().PlayReverse(); }
    public void ResetAnim() { GetComponent<TweenScale>().ResetToBeginning();  }
}
