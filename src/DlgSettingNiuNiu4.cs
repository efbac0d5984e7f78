/*
 * Drives the NiuNiu4 settings dialog. Start wires six buttons to their handlers once. Each time
 * the dialog is enabled, it redraws the user name, the version and the music, sound and lock
 * switches from the static UserInfo flags, then plays the scale-in tween. The music and sound
 * toggles flip the UserInfo flags, save them as 0 or 1 in PlayerPrefs and swap the switch sprites.
 * The lock button sends one lock request to GameHall, then ignores clicks until InitGameSetting
 * runs again.
 */
using UnityEngine;

public class DlgSettingNiuNiu4 : MonoBehaviour
{
    public Transform container;
    public UIButton btnSwitchUser;
    public UIButton btnSwitchMusic;
    public UIButton btnSwitchSound;
    public UIButton btnHelp;
    public UIButton btnCancel;
    public UIButton btnLock;//锁定设备
    public UILabel lblVersion;
    public UILabel lblUserName;

    public AudioClip btn_1;

    /// <summary>
    /// Gate for the lock button. It is cleared after one click and set back to true only by
    /// InitGameSetting.
    /// </summary>
    private bool isBtnLockEnable = true;
    // Use this for initialization
    void Start()
    {
        InitUiEvent();
        // Registers InitGameSetting on GameHall's lock-device event, so the dialog redraws and
        // re-arms the lock button when that event fires; OnDestroy removes the handler again.
        GameHall.Instance.getLockDeviceEvent += new GameHall.getLockDeviceDelegate(InitGameSetting);
    }


    void OnEnable()
    {
        InitGameSetting();
        PlayAnim();
    }
    void OnDisable()
    {
    }

    void OnDestroy()
    {
        // A new delegate for the same instance and method compares equal to the one added in
        // Start, so this removes that subscription.
        GameHall.Instance.getLockDeviceEvent -= new GameHall.getLockDeviceDelegate(InitGameSetting);
    }

    #region 按钮事件
    //切换账号
    public void OnBtnSwitchUserClick()
    {
        SceneNiuNiu4.Instance.PlaySound(btn_1);
        // Drops both the game and hall connections and sets isSwitchUser before loading the login
        // scene.
        GameBase.Instance.BreakConnect();
        GameHall.Instance.BreakConnect();
        UserInfo.isSwitchUser = true;
        Application.LoadLevel("SceneLogin");
    }
    //音乐开
    public void OnBtnSwitchMusicClick()
    {
        SceneNiuNiu4.Instance.PlaySound(btn_1);
        if (UserInfo.isMusicOpen)
        {
            UserInfo.isMusicOpen = false;
            PlayerPrefs.SetInt("isMusicOpen", 0);
            // Setting normalSprite as well as the sprite keeps the new image after the button's
            // hover or press states end.
            btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_close";
            btnSwitchMusic.normalSprite = "switch_close";
        }
        else
        {
            UserInfo.isMusicOpen = true;
            PlayerPrefs.SetInt("isMusicOpen", 1);
            btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_open";
            btnSwitchMusic.normalSprite = "switch_open";
        }
        // Called after either branch, so the scene's music player gets the new flag value.
        SceneNiuNiu4.Instance.PlayMusic(SceneNiuNiu4.Instance.bgMusic, true);
    }
    //音效开
    public void OnBtnSwitchSoundClick()
    {
        SceneNiuNiu4.Instance.PlaySound(btn_1);
        if (UserInfo.isSoundOpen)
        {
            UserInfo.isSoundOpen = false;
            PlayerPrefs.SetInt("isSoundOpen", 0);
            btnSwitchSound.transform.GetComponent<UISprite>().spriteName = "switch_close";
            btnSwitchSound.normalSprite = "switch_close";
        }
        else
        {
            UserInfo.isSoundOpen = true;
            PlayerPrefs.SetInt("isSoundOpen", 1);
            btnSwitchSound.transform.GetComponent<UISprite>().spriteName = "switch_open";
            btnSwitchSound.normalSprite = "switch_open";
        }
    }
    //帮助
    public void OnBtnHelpClick()
    {
        SceneNiuNiu4.Instance.PlaySound(btn_1);
        SceneNiuNiu4.Instance.dlgHelp.SetActive(true);
        // Resets the tween before hiding, so the next OnEnable scales in from the start; unlike
        // Cancel, no reverse animation plays.
        this.ResetAnim();
        this.gameObject.SetActive(false);
    }
    //关闭菜单
    public void OnBtnCancelClick()
    {
        SceneNiuNiu4.Instance.PlaySound(btn_1);
        ReverseAnim();
        // Deactivation waits 0.4 s so the reverse scale tween can run while the dialog is still
        // active.
        Invoke("HidePanel", 0.4f);
    }
    void HidePanel()
    {
        this.gameObject.SetActive(false);
    }
    //屏幕锁定
    public void OnBtnLockClick()
    {
        if (isBtnLockEnable)
        {
            // The sprite shows the state being requested. When the phone is locked, it shows
            // unlock and asks GameHall for false, and the reverse when unlocked.
            if (UserInfo.isPhoneLock)
            {
                btnLock.transform.GetComponent<UISprite>().spriteName = "unlock";
                btnLock.normalSprite = "unlock";
                GameHall.Instance.LockPhone(false);
            }
            else
            {
                GameHall.Instance.LockPhone(true);
                btnLock.normalSprite = "lock";
                btnLock.transform.GetComponent<UISprite>().spriteName = "lock";
            }
            isBtnLockEnable = false;
        }
    }
    #endregion


    #region 初始化
    //初始化设置界面
    void InitGameSetting()
    {
        // Unity's bool check on gameObject is false once the object is destroyed, so a late
        // lock-device event leaves the labels alone.
        if (this.gameObject)
        {
            lblUserName.text = UserInfo.userName;
            lblVersion.text = UserInfo.gameVersion;
            if (UserInfo.isMusicOpen)
            {
                btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_open";
                btnSwitchMusic.normalSprite = "switch_open";
            }
            else
            {
                btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_close";
                btnSwitchMusic.normalSprite = "switch_close";
            }
            if (UserInfo.isSoundOpen)
            {
                btnSwitchSound.transform.GetComponent<UISprite>().spriteName = "switch_open";
                btnSwitchSound.normalSprite = "switch_open";
            }
            else
            {
                btnSwitchSound.transform.GetComponent<UISprite>().spriteName = "switch_close";
                btnSwitchSound.normalSprite = "switch_close";
            }
            if (UserInfo.isPhoneLock)
            {
                btnLock.GetComponent<UISprite>().spriteName = "lock";
                btnLock.normalSprite = "lock";
            }
            else
            {
                btnLock.GetComponent<UISprite>().spriteName = "unlock";
                btnLock.normalSprite = "unlock";
            }
            isBtnLockEnable = true;
        }
    }
    //初始化ui绑定
    void InitUiEvent()
    {
        EventDelegate.Add(btnSwitchUser.onClick, OnBtnSwitchUserClick);
        EventDelegate.Add(btnSwitchMusic.onClick, OnBtnSwitchMusicClick);
        EventDelegate.Add(btnSwitchSound.onClick, OnBtnSwitchSoundClick);
        EventDelegate.Add(btnHelp.onClick, OnBtnHelpClick);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
        EventDelegate.Add(btnLock.onClick, OnBtnLockClick);
    }
    #endregion

    #region 动画控制
    /// <summary>
    /// All three animation helpers drive the single TweenScale on container: forward on enable,
    /// reverse on cancel, reset before switching to help.
    /// </summary>
    void PlayAnim()
    {
        container.GetComponent<TweenScale>().PlayForward();
    }
    void ResetAnim()
    {
        container.GetComponent<TweenScale>().ResetToBeginning();
    }
    void ReverseAnim()
    {
        container.GetComponent<TweenScale>().PlayReverse();
    }
    #endregion
}
