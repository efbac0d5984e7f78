/*
 * Message tip with restart and return buttons. It scales in with its TweenScale when enabled and
 * resets the tween when disabled, so the next show animates again.
 */
using UnityEngine;

public class TipMSGNiuNiuTongBi : MonoBehaviour {

    public UIButton btnRestart;
    public UIButton btnReturn;
    public UILabel lblTip;

    public AudioClip btnAudio_2;

    void Start()
    {
        EventDelegate.Add(btnRestart.onClick, OnBtnRestartClick);
        EventDelegate.Add(btnReturn.onClick, OnBtnReturnClick);
    }

    void OnEnable()
    {
        GetComponent<TweenScale>().PlayForward();
    }

    void OnDisable()
    {
        GetComponent<TweenScale>().ResetToBeginning();
    }

    public void InitShow( string str)
    {
        lblTip.text = str;
    }

    public void OnBtnRestartClick()
    {
        SceneNiuNiuTongBi.Instance.PlaySound(btnAudio_2);
        // Requests seat data from GameBase, then hides the tip.
        GameBase.Instance.GetSeatMSG();
        this.gameObject.SetActive(false);
    }

    public void OnBtnReturnClick()
    {
        SceneNiuNiuTongBi.Instance.PlaySound(btnAudio_2);
        // Returning closes the connection before loading the login scene.
        GameBase.Instance.BreakConnect();
        Application.LoadLevel("SceneLogin");
    }
}
