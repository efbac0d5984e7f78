/*
 * Confirmation tip used by the NiuNiu scenes; both buttons pick the scene to act on from
 * UserInfo.gameSelected. Confirm hides the tip and opens that scene's charge dialog. Cancel plays
 * the click sound through that scene, drops the game connection and loads the login scene.
 */
using UnityEngine;

public class TipCoin : MonoBehaviour
{
    public AudioClip btn;

    public UIButton btnConfirm;
    public UIButton btnCancel;
    // Use this for initialization
    void Start()
    {
        EventDelegate.Add(btnConfirm.onClick, OnBtnConfirmClick);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
    }

    // Update is called once per frame
    void Update()
    {
    }


    void OnEnable()
    {
        // The scale tween plays on every show and is reset on hide, so each appearance animates
        // from the start.
        this.GetComponent<TweenScale>().PlayForward();
    }
    void OnDisable()
    {
        this.GetComponent<TweenScale>().ResetToBeginning();
    }

    #region 点击事件
    //确定
    public void OnBtnConfirmClick()
    {
        this.gameObject.SetActive(false);
        // For a gameSelected value not listed here, the tip is hidden and no dialog opens.
        switch (UserInfo.gameSelected)
        {
            case Game.NiuNiu2:
                SceneNiuNiu2.Instance.dlgCharge.SetActive(true);
                break;
            case Game.NiuNiu4:
                SceneNiuNiu4.Instance.dlgCharge.SetActive(true);
                break;
            case Game.NiuNiuTongBi:
                SceneNiuNiuTongBi.Instance.dlgCharge.SetActive(true);
                break;
        }
    }
    //取消
    public void OnBtnCancelClick()
    {
        switch (UserInfo.gameSelected)
        {
            case Game.NiuNiu2:
                SceneNiuNiu2.Instance.PlaySound(btn);
                break;
            case Game.NiuNiu4:
                SceneNiuNiu4.Instance.PlaySound(btn);
                break;
            case Game.NiuNiuTongBi:
                SceneNiuNiuTongBi.Instance.PlaySound(btn);
                break;
        }
        GameBase.Instance.BreakConnect();
        Application.LoadLevel("SceneLogin");
    }
    #endregion
}
