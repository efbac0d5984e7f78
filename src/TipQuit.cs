/*
 * Quit confirmation shared by the NiuNiu2, NiuNiu4 and NiuNiuTongBi scenes. The message comes from
 * InitShow, and the click sound plays through whichever scene UserInfo.gameSelected names. Confirm
 * drops the game connection and loads the login scene, while Cancel only hides the tip.
 */
using UnityEngine;

public class TipQuit : MonoBehaviour
{
    public AudioClip btn_1;

    public UIButton btnConfirm;
    public UIButton btnCancel;

    public UILabel lblContent;

    void Start()
    {
        EventDelegate.Add(btnConfirm.onClick, OnBtnConfirmClick);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
    }
    void OnEnable()
    {
        // Scales in on every show and resets on hide, so a reopened tip animates from the start.
        this.GetComponent<TweenScale>().PlayForward();
    }
    void OnDisable()
    {
        this.GetComponent<TweenScale>().ResetToBeginning();
    }
    #region 功能
    //初始化
    public void InitShow(string str)
    {
        lblContent.text = str;
    }
    #endregion
    #region 点击事件
    //确定
    public void OnBtnConfirmClick()
    {
        // Both handlers use this same switch. For a gameSelected value not listed, no sound plays
        // but the rest of the handler still runs.
        switch (UserInfo.gameSelected)
        {
            case Game.NiuNiu2:
                SceneNiuNiu2.Instance.PlaySound(btn_1);
                break;
            case Game.NiuNiu4:
                SceneNiuNiu4.Instance.PlaySound(btn_1);
                break;
            case Game.NiuNiuTongBi:
                SceneNiuNiuTongBi.Instance.PlaySound(btn_1);
                break;
        }
        GameBase.Instance.BreakConnect();
        Application.LoadLevel("SceneLogin");
    }
    //取消
    public void OnBtnCancelClick()
    {
        switch (UserInfo.gameSelected)
        {
            case Game.NiuNiu2:
                SceneNiuNiu2.Instance.PlaySound(btn_1);
                break;
            case Game.NiuNiu4:
                SceneNiuNiu4.Instance.PlaySound(btn_1);
                break;
            case Game.NiuNiuTongBi:
                SceneNiuNiuTongBi.Instance.PlaySound(btn_1);
                break;
        }
        this.gameObject.SetActive(false);
    }
    #endregion
}
