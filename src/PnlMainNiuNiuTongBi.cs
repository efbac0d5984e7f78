/*
 * Wires the main panel's return and settings buttons to handlers that play a click sound through
 * the scene singleton.
 */
using UnityEngine;
using DG.Tweening;

public class PnlMainNiuNiuTongBi : MonoBehaviour {

    public UIButton btnReturn; 
    public UIButton btnSetting;
    public AudioClip btnClip_1;

    void Start()
    {
        InitUIEvent();
    }

    void InitUIEvent()
    {
        EventDelegate.Add(btnReturn.onClick, OnBtnReturnClick);
        EventDelegate.Add(btnSetting.onClick, OnBtnSettingClick);
    }

    public void OnBtnReturnClick()
    {
        SceneNiuNiuTongBi.Instance.PlaySound(btnClip_1);

        // During a game, only a confirmation tip is shown. Outside a game, the connection is
        // closed and the login scene is loaded.
        if (UserInfo.isInGameState)
        {
            SceneNiuNiuTongBi.Instance.tipQuit.SetActive(true);
            SceneNiuNiuTongBi.Instance.tipQuit.GetComponent<TipQuit>().InitShow("退出后，本局游戏将自动进入托管状态！");
        }
        else
        {
            GameBase.Instance.BreakConnect();
            Application.LoadLevel("SceneLogin");
        }
    }

    public void OnBtnSettingClick()
    {
        SceneNiuNiuTongBi.Instance.PlaySound(btnClip_1);
        SceneNiuNiuTongBi.Instance.dlgSetting.SetActive(true);
    }
}
