/*
 * Mobile-code dialog that SceneLogin opens when a login is answered with a code request. It counts
 * down before codes can be requested, asks GameHall for a code, and resends the name and password
 * kept on SceneLogin together with the entered code. Any login reply to its own request closes the
 * dialog.
 */
using UnityEngine;

public class TipMobileCode : MonoBehaviour
{
    public UIInput inputMobileCode;
    public UIButton btnConfirm;
    public UIButton btnCancel;
    public UIButton btnGetCode;
    public UILabel lblTimer;

    private int timer;
    /// <summary>
    /// The login events are shared with SceneLogin, so this is set when this dialog sends a login
    /// and cleared by whichever reply handler runs; replies to other logins are ignored.
    /// </summary>
    private bool isLogin;

	void Start ()
    {
        InitUIEvent();
        InitNetEvent();
	}

	void Update ()
    {
	
	}

    void OnEnable()
    {
        this.GetComponent<TweenScale>().PlayForward();
        // Each show starts a 15-second wait before a code can be requested and clears the previous
        // entry.
        btnGetCode.isEnabled = false;
        timer = 15;
        InvokeRepeating("RefreshButton", 0, 1);
        inputMobileCode.value = string.Empty;
    }

    void OnDisable()
    {
        this.GetComponent<TweenScale>().ResetToBeginning();
        CancelInvoke();
    }

    void OnDestroy()
    {
        GameHall.Instance.OnLoginSuccessEvent -= OnLoginSuccess;
        GameHall.Instance.OnLoginFailEvent -= OnLoginFail;
        GameHall.Instance.OnLoginUnlocalEvent -= OnLoginUnlocal;
        GameHall.Instance.OnLoginLockEvent -= OnLoginLock;
    }

    void InitUIEvent()
    {
        EventDelegate.Add(btnConfirm.onClick, OnBtnConfirmClick);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
        EventDelegate.Add(btnGetCode.onClick, OnBtnGetCodeClick);
    }

    public void OnBtnConfirmClick()
    {
        string strMobileCode = inputMobileCode.value;
        if (strMobileCode.Length < 3) strMobileCode = "123";
        // Showing the connecting tip also starts its 15-second timeout, which ends the wait if no
        // login reply comes.
        GameHall.Instance.Login(SceneLogin.Instance.userName, SceneLogin.Instance.userPassword, strMobileCode);
        SceneLogin.Instance.tipConnect.SetActive(true);
        isLogin = true;
    }

    public void OnBtnCancelClick()
    {
        this.gameObject.SetActive(false);
    }

    public void OnBtnGetCodeClick()
    {
        UserInfo.userName = SceneLogin.Instance.userName;
        UserInfo.userPassword = SceneLogin.Instance.userPassword;
        GameHall.Instance.GetMobileCode();
        btnGetCode.isEnabled = false;
        // After a request the wait is 30 seconds, and the button stays disabled until
        // RefreshButton re-enables it.
        timer = 30;
        InvokeRepeating("RefreshButton", 0, 1);
    }

    void RefreshButton()
    {
        // The label shows the count before it is decremented. Starting at 15 it reads 15s down to
        // 1s; on the sixteenth tick the count drops to -1, so the label is cleared, the button
        // enabled and the repeat cancelled.
        lblTimer.text = timer + "s后重新\n获取验证码";
        timer--;
        if (timer < 0)
        {
            this.lblTimer.text = string.Empty;
            btnGetCode.isEnabled = true;
            CancelInvoke("RefreshButton");
        }
    }

    void InitNetEvent()
    {
        GameHall.Instance.OnLoginSuccessEvent += OnLoginSuccess;
        GameHall.Instance.OnLoginFailEvent += OnLoginFail;
        GameHall.Instance.OnLoginUnlocalEvent += OnLoginUnlocal;
        GameHall.Instance.OnLoginLockEvent += OnLoginLock;
    }

    public void OnLoginSuccess()
    {
        // A successful code login stores the name, and the password only when remember-password is
        // on. It then hides the login dialog and brings in the menu and game grid after 0.3
        // seconds.
        if (this.gameObject.activeSelf && isLogin)
        {
            PlayerPrefs.SetString("userName", SceneLogin.Instance.userName);
            if (PlayerPrefs.GetInt("isRememberPassword") == 1)
            {
                PlayerPrefs.SetString("userPassword", SceneLogin.Instance.userPassword);
            }
            UserInfo.userAccount = SceneLogin.Instance.userName;
            UserInfo.userPassword = SceneLogin.Instance.userPassword;
            SceneLogin.Instance.dlgLogin.GetComponent<DlgLogin>().ReverseAnim();
            SceneLogin.Instance.PlayAnim();
            SceneLogin.Instance.dlgLogin.GetComponent<DlgLogin>().InvokeAnim("Hide", 0.3f);
            SceneLogin.Instance.pnlGameMenu.SetActive(true);
            SceneLogin.Instance.pnlMenu.GetComponent<PnlMenu>().InvokeMethod("PlayAnim", 0.3f);
            SceneLogin.Instance.pnlGameGrid.GetComponent<PnlGameGrid>().Invoke("PlayAnim", 0.3f);
            SceneLogin.Instance.tipConnect.SetActive(false);
            isLogin = false;
            this.gameObject.SetActive(false);
        }
    }

    /// <summary> 登陆失败. </summary>
    public void OnLoginFail(string str)
    {
        if (this.gameObject.activeSelf && isLogin)
        {
            // Each failure closes the connecting tip and this dialog and shows the server text as
            // a warning.
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);
            isLogin = false;
            this.gameObject.SetActive(false);
        }
    }

    /// <summary> 用户名不存在. </summary>
    public void OnLoginUnlocal(string str)
    {
        if (this.gameObject.activeSelf && isLogin)
        {
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);
            isLogin = false;
            this.gameObject.SetActive(false);
        }
    }

    /// <summary> 账户锁定. </summary>
    public void OnLoginLock(string str)
    {
        if (this.gameObject.activeSelf && isLogin)
        {
            SceneLogin.Instance.tipConnect.SetActive(false);
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);
            isLogin = false;
            this.gameObject.SetActive(false);
        }
    }

    void Hide()
    {
        SceneLogin.Instance.pnlMain.SetActive(false);
    }
}
