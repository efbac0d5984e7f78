/*
 * Runs the settings dialog. It shows the user name and version, and toggles music, sound and the
 * phone lock, saving the music and sound flags to PlayerPrefs. InitGameSetting redraws every
 * switch from UserInfo each time the dialog opens and whenever GameHall raises getLockDeviceEvent.
 * That redraw also confirms a pending lock change. Switch-user drops the connection, reverses the
 * menu panels and brings the login dialog back. Cancel shrinks the container, and OnAnimFinish
 * deactivates the object once the scale is small.
 */
using UnityEngine;

public class DlgSetting : MonoBehaviour {
    public Transform container;

    public UIButton btnSwitchUser;
    public UIButton btnSwitchMusic;
    public UIButton btnSwitchSound;
    public UIButton btnHelp;
    public UIButton btnCancel ;
    public UIButton btnLock;

    public UILabel lblVersion;
    public UILabel lblUserName;

    public AudioClip btn_1;
    /// <summary>
    /// Cleared by OnBtnLockClick so repeated taps send one lock request. It is re-enabled only by
    /// InitGameSetting, on the next open or when getLockDeviceEvent arrives.
    /// </summary>
    private bool isBtnLockEnable = true;//锁定手机的按钮是否可用
    private void Start()
    {
        InitUiEvent();
        // Subscribed in Start and removed in OnDestroy, so the redraw runs while the object exists
        // even if it is hidden.
        GameHall.Instance.getLockDeviceEvent += InitGameSetting;
    }
    private void OnEnable()
    {
        InitGameSetting();
        PlayAnim();
    }
    private void OnDestroy()
    {
        GameHall.Instance.getLockDeviceEvent -= InitGameSetting;
    }
    private void InitGameSetting()
    {
        // A destroyed Unity object converts to false, so the redraw is skipped after destruction.
        if (gameObject)
        {//防止游戏二级菜单提前释放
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

            // This overwrites the icon OnBtnLockClick set ahead of time with the lock state now
            // held in UserInfo.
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
    private void InitUiEvent()
    {
        EventDelegate.Add(btnSwitchUser.onClick, OnBtnSwitchUserClick);
        EventDelegate.Add(btnSwitchMusic.onClick, OnBtnSwitchMusicClick);
        EventDelegate.Add(btnSwitchSound.onClick, OnBtnSwitchSoundClick);
        EventDelegate.Add(btnHelp.onClick, OnBtnHelpClick);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
        EventDelegate.Add(btnLock.onClick, OnBtnLockClick);
        //动画结束事件
        EventDelegate.Add(container.GetComponent<TweenScale>().onFinished, OnAnimFinish);
    }

    /// <summary>
    /// Drops the server connection, then runs the exit animations. The menu panels shrink now, the
    /// login dialog grows after 0.3 s, and Hide turns off this dialog and pnlGameMenu on the same
    /// delay.
    /// </summary>
    public void OnBtnSwitchUserClick()
    {
        //播放按钮点击声音
        SceneLogin.Instance.PlaySound(btn_1);

        //退出伪游戏大厅
        GameHall.Instance.BreakConnect();
        //播放登录面板出现动画
        SceneLogin.Instance.PlayAnim();
        ReverseAnim();
        //播放游戏菜单、游戏网格、房间网格关闭动画
        SceneLogin.Instance.pnlMenu.GetComponent<PnlMenu>().InvokeMethod("ReverseAnim", 0);
        // The grids reverse only when they are showing; an inactive one is left alone.
        if (SceneLogin.Instance.pnlGameGrid.activeSelf)
        {
            SceneLogin.Instance.pnlGameGrid.GetComponent<PnlGameGrid>().InvokeAnim("ReverseAnim", 0);
        }
        if (SceneLogin.Instance.pnlRoomGrid.activeSelf)
        {
            SceneLogin.Instance.pnlRoomGrid.GetComponent<PnlRoomGrid>().InvokeAnim("ReverseAnim", 0);
        }

        SceneLogin.Instance.pnlMain.SetActive(true);
        SceneLogin.Instance.dlgLogin.GetComponent<DlgLogin>().InvokeAnim("PlayAnim",0.3f);

        Invoke("Hide", 0.3f);
    }
    private void Hide()
    {
        gameObject.SetActive(false);
        SceneLogin.Instance.pnlGameMenu.SetActive(false);
    }
    public void OnBtnSwitchMusicClick()
    {
        // The flag is flipped and saved as 0 or 1, and the hall music is started with the same
        // arguments in both branches.
        if (UserInfo.isMusicOpen)
        {
            UserInfo.isMusicOpen = false;
            PlayerPrefs.SetInt("isMusicOpen", 0);
            btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_close";
            btnSwitchMusic.normalSprite = "switch_close";
            SceneLogin.Instance.PlayBgMusic(SceneLogin.Instance.audioBgHall, true);
        }
        else
        {
            UserInfo.isMusicOpen = true;
            PlayerPrefs.SetInt("isMusicOpen", 1);
            btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_open";
            btnSwitchMusic.normalSprite = "switch_open";
            SceneLogin.Instance.PlayBgMusic(SceneLogin.Instance.audioBgHall,true);
        }
        SceneLogin.Instance.PlaySound(btn_1);
    }
    public void OnBtnSwitchSoundClick()
    {
        // When turning sound off, the click sound plays before the flag is cleared; turning it
        // back on plays none.
        if (UserInfo.isSoundOpen)
        {
            SceneLogin.Instance.PlaySound(btn_1);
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
    public void OnBtnHelpClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);
        // Hides the dialog without the reverse tween and resets the tween, so the next OnEnable
        // PlayForward starts from the beginning.
        gameObject.SetActive(false);
        ResetAnim();
        SceneLogin.Instance.dlgHelp.SetActive(true);
    }
    public void OnBtnCancelClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);
        ReverseAnim();
    }
    //锁定按钮被单击
    public void OnBtnLockClick()
    {
        // The icon changes at once, and LockPhone sends the request. Further taps are ignored
        // until InitGameSetting runs again.
        if (isBtnLockEnable)
        {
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
            isBtnLockEnable = false;
        }
    }
    public void OnAnimFinish()
    {
        // A tween that ends with the container's x scale under 0.1 deactivates the dialog.
        if (container.localScale.x < 0.1f)
        {
            gameObject.SetActive(false);
        }
    }

    private void PlayAnim() { container.GetComponent<TweenScale>().PlayForward(); }
    private void ResetAnim() { container.GetComponent<TweenScale>().ResetToBeginning(); }
    private void ReverseAnim() { container.GetComponent<TweenScale>().PlayReverse(); }
}
