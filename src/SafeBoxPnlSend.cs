/*
 * Coin-gift panel that shows the safe-box balance and looks up the receiver's name as their ID is
 * typed. It sends the user ID, amount and password to GameHall.SendMoney. Replies arrive through
 * four GameHall events hooked in Start and unhooked in OnDestroy. A successful send redraws the
 * balance and clears the fields, a failure shows the server text as a warning, and both name
 * replies write their text into the name label.
 */
using UnityEngine;

public class SafeBoxPnlSend : MonoBehaviour
{
    public UIButton btnConfirm;
    public UIButton btnCharge;
    public UILabel lblCoinCountInSafeBox;
    public UILabel lblOtherUserName;
    public UIInput inputOtherUserID;
    public UIInput inputSendCoinCount;
    public UIInput inputPassword;
    public AudioClip btn_2;

	void Start ()
    {
        InitUIEvent();
        GameHall.Instance.sendCoinSuccessEvent += OnSendSuccess;
        GameHall.Instance.sendCoinFailEvent += OnSendFail;
        GameHall.Instance.GetUserNameByIdSuccessEvent += OnGetUserNameSuccess;
        GameHall.Instance.GetUserNameByIdFailEvent += OnGetUserNameFail;
	}

    void OnEnable()
    {
        RefreshPanelShow();
    }

    void OnDestroy()
    {
        GameHall.Instance.sendCoinSuccessEvent -= OnSendSuccess;
        GameHall.Instance.sendCoinFailEvent -= OnSendFail;
        GameHall.Instance.GetUserNameByIdSuccessEvent -= OnGetUserNameSuccess;
        GameHall.Instance.GetUserNameByIdFailEvent -= OnGetUserNameFail;
    }

    void RefreshPanelShow()
    {
        // Every listed game ID shows the same safe-box balance, and an unlisted ID leaves the
        // label unchanged; 2500000 reads as 2,500,000.
        switch (UserInfo.gameID)
        {
            case 10900200:
                lblCoinCountInSafeBox.text = string.Format("{0:n}", UserInfo.userCoinInSafeBox).Split('.')[0];
                break;
            case 10900400:
                lblCoinCountInSafeBox.text = string.Format("{0:n}", UserInfo.userCoinInSafeBox).Split('.')[0];
                break;
            case 10900600:
                lblCoinCountInSafeBox.text = string.Format("{0:n}", UserInfo.userCoinInSafeBox).Split('.')[0];
                break;
            case 70601800:
                lblCoinCountInSafeBox.text = string.Format("{0:n}", UserInfo.userCoinInSafeBox).Split('.')[0];
                break;
        }
        // All three inputs are cleared, so the next show starts without a stale receiver, amount
        // or password.
        inputOtherUserID.value = null;
        inputPassword.value = null;
        inputSendCoinCount.value = null;
    }

    void InitUIEvent()
    {
        EventDelegate.Add(btnConfirm.onClick, OnBtnConfirmClick);
        EventDelegate.Add(btnCharge.onClick, OnBtnChargeClick);
        EventDelegate.Add(inputOtherUserID.onChange, OnInputOtherUserIdChange);
    }

    public void OnBtnConfirmClick()
    {
        SceneLogin.Instance.PlaySound(btn_2);
        // Both the ID and the amount must be present; the password may be empty and is passed as
        // typed.
        if (inputOtherUserID.value.Length > 0 && inputSendCoinCount.value.Length > 0)
        {
            int userID = int.Parse(inputOtherUserID.value);
            int coinCount = int.Parse(inputSendCoinCount.value);
            string userPassword = inputPassword.value;
            GameHall.Instance.SendMoney(userID, coinCount, userPassword);
            //设置连接中
            SceneLogin.Instance.tipConnect.SetActive(true);
            SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("赠送金币中...");
        }
    }

    public void OnBtnChargeClick()
    {
        // Same hand-off as the deposit panel: the safe box's animation is reset and the box is
        // hidden before the charge dialog opens.
        SceneLogin.Instance.PlaySound(btn_2);
        SceneLogin.Instance.dlgSafeBox.GetComponent<DlgSafeBox>().ResetAnim();
        SceneLogin.Instance.dlgSafeBox.SetActive(false);
        SceneLogin.Instance.dlgCharge.SetActive(true);
    }

    /// <summary>
    /// Runs on every edit of the ID field, so each non-empty value issues a new name lookup, and
    /// the label keeps the text of the latest reply.
    /// </summary>
    public void OnInputOtherUserIdChange()
    {
        if (inputOtherUserID.value.Length > 0)
        {
            int userID = int.Parse(inputOtherUserID.value);
            GameHall.Instance.GetNameByID(userID);
        }
    }

    public void OnSendSuccess()
    {
        RefreshPanelShow();
        SceneLogin.Instance.tipConnect.SetActive(false);
        SceneLogin.Instance.tipMSG.SetActive(true);
        SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("赠送金币成功", false);
    }

    public void OnSendFail(string str)
    {
        SceneLogin.Instance.tipConnect.SetActive(false);
        SceneLogin.Instance.tipMSG.SetActive(true);
        SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);
    }

    public void OnGetUserNameSuccess(string str)
    {
        lblOtherUserName.text = str;
    }

    public void OnGetUserNameFail(string str)
    {
        lblOtherUserName.text = str;
    }
}
