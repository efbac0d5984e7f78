/*
 * A settings panel that shows the user name and version, toggles background music, sound effects
 * and the device lock, switches account and opens help. InitGameSetting redraws the switches from
 * UserInfo each time the panel is enabled and whenever GameHall raises its lock-device event.
 * Start subscribes to that event and OnDestroy unsubscribes. The music and sound toggles update
 * UserInfo and persist 0/1 in PlayerPrefs. The lock toggle sends one request to GameHall and then
 * stays disabled until the next redraw.
 */
using UnityEngine;

public class DlgSettingSceneNiuNiu2 : MonoBehaviour {

    public Transform container;
    public UIButton btnSwitchUser, btnSwitchMusic, btnSwitchSound, btnHelp, btnCancel, btnLock;
    public UILabel lblVersion, lblUserName;
    public AudioClip btn_1;

    /// <summary>
    /// Guards OnBtnLockClick so that only one lock request is sent until InitGameSetting runs
    /// again.
    /// </summary>
    private bool isBtnLockEnable = true;


	// Use this for initialization
	void Start () {
        InitUiEvent();
        GameHall.Instance.getLockDeviceEvent += InitGameSetting;
	}

    private void OnEnable()
    {
        InitGameSetting();
        PlayAnim();
    }

    private void OnDisable()
    {

    }

    private void OnDestroy()
    {
        GameHall.Instance.getLockDeviceEvent -= InitGameSetting;
    }


    private void InitGameSetting()
    {
        // Unity's bool conversion is false for a destroyed object, so nothing happens if the event
        // fires after this panel is gone.
        if (gameObject)
        {
            lblUserName.text = UserInfo.userName;
            lblVersion.text = UserInfo.gameVersion;
            //初始化背景音乐设置
            if (UserInfo.isMusicOpen)
            {
                btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_open";
                // Both spriteName and UIButton.normalSprite are set because the button restores
                // normalSprite on hover or press changes. Setting only the sprite would be undone.
                btnSwitchMusic.normalSprite = "switch_open";
            }
            else
            {
                btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_close";
                btnSwitchMusic.normalSprite = "switch_close";
            }
            //初始化游戏音效设置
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

            //初始化设备锁定信息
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

            // Re-enables the lock button after each redraw, on enable or when the lock-device
            // event fires.
            isBtnLockEnable = true;

        }
        
    }


    private void InitUiEvent()
    {

        EventDelegate.Add(btnSwitchUser.onClick, OnBtnSwitchUserClick);
        EventDelegate.Add(btnSwitchMusic.onClick, OnBtnSwitchMusicClick);
        EventDelegate.Add(btnSwitchSound.onClick, OnBtnSwitchSoundClick);
        EventDelegate.Add(btnHelp.onClick, OnBtnHelpClick);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
        EventDelegate.Add(btnLock.onClick, OnBtnLockClick);
    }

    //切换账号
    public void OnBtnSwitchUserClick()
    {
        SceneNiuNiu2.Instance.PlaySound(btn_1);

        // Both connections are closed before SceneLogin loads, and the flag is already true when
        // that scene starts.
        GameBase.Instance.BreakConnect();
        GameHall.Instance.BreakConnect();
        UserInfo.isSwitchUser = true;
        Application.LoadLevel("SceneLogin");
        
    }

    //背景音乐开关
    public void OnBtnSwitchMusicClick()
    {
        SceneNiuNiu2.Instance.PlaySound(btn_1);

        if (UserInfo.isMusicOpen)
        {
            
            UserInfo.isMusicOpen = false;
            // PlayerPrefs stores the choice as 1 for on and 0 for off, under a key named like the
            // field.
            PlayerPrefs.SetInt("isMusicOpen", 0);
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
        // Called in both branches with the scene's clip, after UserInfo.isMusicOpen has been
        // updated.
        SceneNiuNiu2.Instance.PlayMusic(SceneNiuNiu2.Instance.clip, true);
    }

    //游戏音效开关
    public void OnBtnSwitchSoundClick()
    {
        SceneNiuNiu2.Instance.PlaySound(btn_1);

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

    //游戏帮助
    public void OnBtnHelpClick()
    {
        SceneNiuNiu2.Instance.PlaySound(btn_1);
        SceneNiuNiu2.Instance.dlgHelp.SetActive(true);
        // The panel hides at once without the reverse tween. ResetAnim then rewinds the scale so
        // the next OnEnable plays it from the start.
        gameObject.SetActive(false);
        ResetAnim();
    }

    public void OnBtnCancelClick()
    {
        SceneNiuNiu2.Instance.PlaySound(btn_1);
        ReverseAnim();
        // The 0.4 s delay lets the reversed scale tween play before HidePanel deactivates the
        // panel.
        Invoke("HidePanel", 0.4f);
    }

    public void OnBtnLockClick()
    {
        if (isBtnLockEnable == true)
        {
            // The sprite is flipped here while isPhoneLock is left as it is. InitGameSetting later
            // redraws the sprite from isPhoneLock.
            if (UserInfo.isPhoneLock)
            {
                btnLock.GetComponent<UISprite>().spriteName = "unlock";
                btnLock.normalSprite = "unlock";
                GameHall.Instance.LockPhone(false);
            }
            else
            {
                GameHall.Instance.LockPhone(true);
                btnLock.normalSprite = "lock";
                btnLock.GetComponent<UISprite>().spriteName = "lock";
            }
            // Set in both branches, so repeated taps do nothing until InitGameSetting resets the
            // flag.
            isBtnLockEnable = false;
        }
    }

    private void HidePanel()
    {
        gameObject.SetActive(false);
    }
    private void PlayAnim()
    {
        container.GetComponent<TweenScale>().PlayForward();
    }
    private void ResetAnim()
    {
        container.GetComponent<TweenScale>().ResetToBeginning();
    }
    private void ReverseAnim()
    {
        container.GetComponent<TweenScale>().PlayReverse();
    }
}
