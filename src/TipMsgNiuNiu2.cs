/*
 * NiuNiu2 message tip with text set by InitShow. Continue asks GameBase for seat data and hides
 * the tip; return drops the connection and loads the login scene.
 */
using UnityEngine;

public class TipMsgNiuNiu2 : MonoBehaviour
{
    public UIButton btnRestart;
    public UIButton btnReturn;
    public UILabel lblTip;

    public AudioClip btn_2;

    // Use this for initialization
    void Start()
    {
        EventDelegate.Add(btnRestart.onClick, OnBtnRestartClick);
        EventDelegate.Add(btnReturn.onClick, OnBtnReturnClick);
    }

    void OnEnable()
    {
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
        lblTip.text = str;
    }
    #endregion
    #region 点击事件
    //继续
    public void OnBtnRestartClick()
    {
        SceneNiuNiu2.Instance.PlaySound(btn_2);
        // Seat data is requested before hiding; the tip plays its scale-in again the next time it
        // is enabled.
        GameBase.Instance.GetSeatMSG();
        this.gameObject.SetActive(false);
    }
    //退出
    public void OnBtnReturnClick()
    {
        SceneNiuNiu2.Instance.PlaySound(btn_2);
        GameBase.Instance.BreakConnect();
        Application.LoadLevel("SceneLogin");
    }
    #endregion
}
