/*
 * Shows the safe-box dialog with three tabs, each a panel found as a child of its tab button.
 * Opening the dialog plays the container's scale tween and resets the view to the pnlGet tab.
 * Clicking a tab activates its panel and hides the other two. Cancel reverses the tween and
 * deactivates the object after a delay.
 */
using UnityEngine;

public class DlgSafeBox : MonoBehaviour{
    
    public Transform container;

    public UIButton btnGet;
    public UIButton btnSend;
    public UIButton btnSave;
    public UIButton btnCancel;

    public AudioClip btn_1;

    private void Start()
    {
        InitUIEvent();
    }

    //初始化面板迁移
    private void InitPanelShow()
    {
        btnGet.transform.FindChild("pnlGet").gameObject.SetActive(true);
        btnSave.transform.FindChild("pnlSave").gameObject.SetActive(false);
        btnSend.transform.FindChild("pnlSend").gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // OnEnable runs on every activation, so each time the dialog reopens it shows the pnlGet
        // tab.
        PlayAnim();
        InitPanelShow();
    }

    //按钮单击事件
    private void InitUIEvent()
    {
        EventDelegate.Add(btnGet.onClick, OnBtnGetClick);
        EventDelegate.Add(btnSend.onClick, OnBtnSendClick);
        EventDelegate.Add(btnSave.onClick, OnBtnSaveClick);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
    }
    //取款
    public void OnBtnGetClick()
    {
        // Exactly one of the three child panels is left active after each tab click.
        SceneLogin.Instance.PlaySound(btn_1);
        btnGet.transform.FindChild("pnlGet").gameObject.SetActive(true);
        btnSave.transform.FindChild("pnlSave").gameObject.SetActive(false);
        btnSend.transform.FindChild("pnlSend").gameObject.SetActive(false);

    }
    //赠送
    public void OnBtnSendClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);
        btnGet.transform.FindChild("pnlGet").gameObject.SetActive(false);
        btnSave.transform.FindChild("pnlSave").gameObject.SetActive(false);
        btnSend.transform.FindChild("pnlSend").gameObject.SetActive(true);
    }
    //存款
    public void OnBtnSaveClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);
        btnGet.transform.FindChild("pnlGet").gameObject.SetActive(false);
        btnSave.transform.FindChild("pnlSave").gameObject.SetActive(true);
        btnSend.transform.FindChild("pnlSend").gameObject.SetActive(false);
    }



    public void OnBtnCancelClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);
        ReverseAnim();
        // The 0.5 s delay lets the reverse tween play before the object is turned off.
        Invoke("HidePanel", 0.5f);
    }
    private void HidePanel()
    {
        gameObject.SetActive(false);
    }

    private void PlayAnim() { 
        container.GetComponent<TweenScale>().PlayForward(); }
    private void ReverseAnim() { container.GetComponent<TweenScale>().PlayReverse(); }
    public void ResetAnim() { container.GetComponent<TweenScale>().ResetToBeginning(); }

    /// <summary>
    /// When open is true, the send button's sprite is shown and its Off overlay hidden; false does
    /// the reverse. The button's click handler is not changed here.
    /// </summary>
    public void SetSendPower(bool open)
    {
        btnSend.transform.GetComponent<UISprite>().enabled=open;
        btnSend.transform.Find("Off").gameObject.SetActive(!open);
       
    }
}
