/*
 * Runs the settings panel with its sound effect and music toggles. Init looks up the panel and
 * registers the listeners only once, guarded by a flag. Open calls Init, shows the panel and sets
 * each toggle's opt child from the stored UserInfo flags. The opt child's active state is the
 * toggle's on/off state: a click flips it and calls the matching AudioManager open or close
 * method.
 */
using UnityEngine;

public class SetPanelView : MonoBehaviour
{
    bool Isinit;
    Transform Panel;

    /// <summary>
    /// 初始化面板函数
    /// </summary>
    public void Init()
    {
        if (!Isinit)
        {
            Isinit = true;
            Panel = UIManager.SubPanel.Find("SetPanel");
            UIButton close = Panel.Find("close").GetComponent<UIButton>();
            GameObject effect = Panel.Find("effect").gameObject;
            GameObject music = Panel.Find("music").gameObject;

            EventDelegate.Add(close.onClick, Close);
            UIEventListener.Get(effect).onClick = SetEffect;
            UIEventListener.Get(music).onClick = SetMusic;
        }
    }
     
    #region 界面入口



    public void Open()
    {
        Init();
        UIManager.DisPlayPanel(Panel);
        Panel.gameObject.SetActive(true);

        AudioManager.Instance.OnBtnClick();

        // The marks are refreshed on every open, not only at Init, so they match UserInfo each
        // time the panel shows.
        Panel.Find("music/opt").gameObject.SetActive(UserInfo.isMusicOpen);
        Panel.Find("effect/opt").gameObject.SetActive(UserInfo.isSoundOpen);
    }
    public void Close()
    {
        UIManager.HidlePanel(Panel);
    }


    /// <summary>
    /// 按钮控制音乐或音效开关
    /// </summary>
    void SetEffect(GameObject btn)
    {
        // The click sound plays before the switch happens, so turning effects off still plays this
        // click.
        AudioManager.Instance.OnBtnClick();

        GameObject opt = btn.transform.Find("opt").gameObject;

        // An active opt means the setting is on, so this branch turns it off.
        if (opt.activeSelf)
        {
            opt.SetActive(false);
            AudioManager.Instance.CloseEffect();
        }
        else
        {
            opt.SetActive(true);
            AudioManager.Instance.OpenEffect();
        }
    }
    void SetMusic(GameObject btn)
    {
        AudioManager.Instance.OnBtnClick();


        GameObject opt = btn.transform.Find("opt").gameObject;

        if (opt.activeSelf)
        {
            opt.SetActive(false);
            AudioManager.Instance.CloseBGM();
        }
        else
        {
            opt.SetActive(true);
            AudioManager.Instance.OpenBGM();
        }

    }




    #endregion



























}
