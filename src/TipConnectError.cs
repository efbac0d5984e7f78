/*
 * Connection-error tip that drops any GameBase and GameHall connection each time it is shown, then
 * scales in. Confirming reloads the login scene with isSwitchUser set, which stops SceneLogin from
 * auto-logging in again.
 */
using UnityEngine;

public class TipConnectError : MonoBehaviour 
{
    public UIButton btnConfirm;
    public UILabel lblTip;
	
	void Start () 
    {
        EventDelegate.Add(btnConfirm.onClick, OnBtnConfirmClick);
	}

    void OnEnable()
    {
        if (GameBase.Instance)
        {
            GameBase.Instance.BreakConnect();
        }
        if (GameHall.Instance)
        {
            GameHall.Instance.BreakConnect();
        }
        this.GetComponent<TweenScale>().PlayForward();
    }

    void OnDisable()
    {
        this.GetComponent<TweenScale>().ResetToBeginning();
    }

    public void InitShow(string str)
    {
        lblTip.text = str;
    }

    public void OnBtnConfirmClick()
    {
        UserInfo.isSwitchUser = true;
        Application.LoadLevel("SceneLogin");
    }
}
