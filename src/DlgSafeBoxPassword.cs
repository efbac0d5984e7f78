/*
 * Changes the safe-box password. The user types the old password and the new one twice. Confirm
 * checks that the two new entries match and are 6 to 20 characters long, then asks GameHall to
 * change the password and shows a progress panel. GameHall's success and fail events, subscribed
 * in Start and removed in OnDestroy, close that panel and show the result.
 */
using UnityEngine;

public class DlgSafeBoxPassword : MonoBehaviour {


    public Transform container;

    public UIButton btnConfirm;
    public UIButton btnCancel;

    public UIInput inputOldPassword;
    public UIInput inputNewPassword_1;
    public UIInput inputNewPassword_2;

    public AudioClip btn_1;

    private void Start()
    {
        InitUIEvent();
        // These handlers run whenever GameHall raises the events while this object exists, whether
        // or not the dialog is showing.
        GameHall.Instance.changeSafeBoxPasswordSuccessEvent += OnChangeSafeBoxPasswordSuccess;
        GameHall.Instance.changeSafeBoxPasswordFailEvent += OnChangeSafeBoxPasswordFail;
    }


    private void OnEnable()
    {
        // The fields are cleared on every show, so values typed earlier do not carry over.
        PlayAnim();
        inputOldPassword.value = string.Empty;
        inputNewPassword_1.value = string.Empty;
        inputNewPassword_2.value = string.Empty;
    }

    private void OnDisable()
    {
        
    }

    private void OnDestroy()
    {
        GameHall.Instance.changeSafeBoxPasswordSuccessEvent -= OnChangeSafeBoxPasswordSuccess;
        GameHall.Instance.changeSafeBoxPasswordFailEvent -= OnChangeSafeBoxPasswordFail;
    }

    //按钮单击事件
    private void InitUIEvent()
    {
        EventDelegate.Add(btnConfirm.onClick, OnBtnConfirmClick);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
    }



    public void OnBtnConfirmClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);
        string oldPassword = inputOldPassword.value;
        string newPassword_1 = inputNewPassword_1.value;
        string newPassword_2 = inputNewPassword_2.value;

        bool canSendRequest = true;//信息是否符合要求;

        // The match check runs first, and the length check runs only when both entries match. For
        // example, abc12 typed twice passes the match but fails the length check with 5
        // characters. The old password is sent without any local check.
        if (canSendRequest &&!string.Equals(newPassword_1,newPassword_2))
        {
            canSendRequest = false;
            SceneLogin.Instance.tipMSG.SetActive(true);
            SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("两次密码不一致，请重输！", true);
        }
        if (canSendRequest)
        {
            if (newPassword_1.Length < 6||newPassword_1.Length>20)//新密码不能小于6位 不能大于20位
            {
                canSendRequest = false;
                SceneLogin.Instance.tipMSG.SetActive(true);
                SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("密码长度不合法，请重输！", true);
            }
        }


        if (canSendRequest)
        {
            GameHall.Instance.ChangeSafeBoxPassword(oldPassword, newPassword_1);
            SceneLogin.Instance.tipConnect.SetActive(true);
            SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("保险箱修改密码中...");
        }
    }


    public void OnBtnCancelClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);
        // Hide is scheduled 0.4 s ahead and the reverse tween starts in the same frame, so the
        // shrink plays before deactivation.
        Invoke("Hide", 0.4f);
        ReverseAnim();
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }


    public void OnChangeSafeBoxPasswordSuccess(string str)
    {
        // A fixed success message is shown; the string from the event is not used.
        SceneLogin.Instance.tipConnect.SetActive(false);
        SceneLogin.Instance.tipMSG.SetActive(true);
        SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("保险箱密码修改成功！", true);
    }

    public void OnChangeSafeBoxPasswordFail(string str)
    {
        SceneLogin.Instance.tipConnect.SetActive(false);
        SceneLogin.Instance.tipMSG.SetActive(true);
        SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);
    }

    private void PlayAnim() { container.GetComponent<TweenScale>().PlayForward(); }
    private void ResetAnim() { container.GetComponent<TweenScale>().ResetToBeginning(); }
    private void ReverseAnim() { container.GetComponent<TweenScale>().PlayReverse(); }
}
