/*
 * Shows the user's ID, name, phone and photo from UserInfo each time the dialog opens, with a
 * scale tween on the container. Two buttons switch to the login-password or safe-box-password
 * dialog, and Cancel shrinks the dialog and hides it after 0.5 s.
 */
using UnityEngine;

public class DlgUserInfo : MonoBehaviour {
    public Transform container;


    public UIButton btnUserPassword;
    public UIButton btnSafeBoxPassword;
    public UIButton btnCancel ;

    public UILabel lblUserID;
    public UILabel lblUserName;
    public UILabel lblUserPhoneNum;

    public UISprite sptUserPhoto;
    public AudioClip btn_1;

    private void Start()
    {
        InitUIEvent();
    }

    private void OnEnable()
    {
        PlayAnim();
        InitPanelShow();
    }

    //初始化面板
    private void InitPanelShow()
    {
        lblUserID.text = UserInfo.userID.ToString();
        lblUserName.text = UserInfo.userName;
        lblUserPhoneNum.text = UserInfo.userPhoneNum;

        // Sex 1 picks the man image and 0 the woman image; any other value leaves the sprite
        // unchanged.
        if (UserInfo.userSex == 1)
        {
            sptUserPhoto.spriteName = "user_Man";
        }
        else if (UserInfo.userSex == 0)
        {
            sptUserPhoto.spriteName = "user_Woman";
        }
    }
    //按钮单击事件
    private void InitUIEvent()
    {
        EventDelegate.Add(btnUserPassword.onClick, OnBtnUserPasswordClick);
        EventDelegate.Add(btnSafeBoxPassword.onClick, OnBtnSafeBoxClick);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
    }



    public void OnBtnUserPasswordClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);
        // The tween is reset before hiding so the next OnEnable PlayForward starts from the
        // beginning.
        ResetAnim();
        gameObject.SetActive(false);
        SceneLogin.Instance.dlgUserPassword.SetActive(true);
    }

    public void OnBtnSafeBoxClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);
        ResetAnim();
        gameObject.SetActive(false);
        SceneLogin.Instance.dlgSafeBoxPassword.SetActive(true);
    }

    public void OnBtnCancelClick()
    {
        SceneLogin.Instance.PlaySound(btn_1);
        ReverseAnim();
        // The 0.5 s delay lets the reverse tween finish before deactivation.
        Invoke("HidePanel", 0.5f);
    }
    private void HidePanel()
    {
        gameObject.SetActive(false);
    }

    public void PlayAnim() { container.GetComponent<TweenScale>().PlayForward(); }
    public void ResetAnim() { container.GetComponent<TweenScale>().ResetToBeginning(); }
    public void ReverseAnim() { container.GetComponent<TweenScale>().PlayReverse(); }
}
