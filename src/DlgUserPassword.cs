/*
 * Runs the change-password dialog. The confirm button checks the two new-password fields locally
 * and sends the change request through GameHall only when they match and are 6 to 20 characters
 * long; it then shows a connecting tip. The result comes back later through GameHall's success and
 * fail events, which close that tip and show a message. Each time the dialog is enabled, the three
 * fields are cleared and the container's scale tween plays forward. Cancel plays the tween in
 * reverse and deactivates the object after 0.4 seconds.
 */
using UnityEngine;
using cyteLix.Net.protcol;

public class DlgUserPassword : MonoBehaviour
{
	public Transform container;
	public UIButton btnConfirm;
	public UIButton btnCancel;
	public UIInput inputOldPassword;
	public UIInput inputNewPassword_1;
	public UIInput inputNewPassword_2;

	public AudioClip btn_1;
	
	// Use this for initialization
	void Start ()
	{
		InitUIEvent();
		// The handlers are subscribed in Start rather than OnEnable, so they stay attached while
		// the dialog is hidden and are removed only in OnDestroy.
		GameHall.Instance.changeUserPasswordSuccessEvent += OnChangeUserPasswordSuccess;
		GameHall.Instance.changeUserPasswordFailEvent += OnChangeUserPasswordFail;
	}

	void OnEnable()
	{
		PlayAnim();
		inputOldPassword.value=string.Empty;
		inputNewPassword_1.value=string.Empty;
		inputNewPassword_2.value=string.Empty;
	}

	void OnDisable()
	{

	}

	void OnDestroy()
	{
		GameHall.Instance.changeUserPasswordSuccessEvent -= OnChangeUserPasswordSuccess;
		GameHall.Instance.changeUserPasswordFailEvent -= OnChangeUserPasswordFail;
	}

	void InitUIEvent()
	{
		EventDelegate.Add(btnConfirm.onClick,OnBtnConfirmClick);
		EventDelegate.Add(btnCancel.onClick,OnBtnCancelClick);
	}

	public void OnBtnConfirmClick()
	{
		SceneLogin.Instance.PlaySound(btn_1);
        string oldPassword = inputOldPassword.value;
		string newPassword_1 = inputNewPassword_1.value;
        string newPassword_2 = inputNewPassword_2.value;
        bool canSendRequest = true;
        
        // The match check runs first, so a mismatch shows only the mismatch tip and the length
        // rule is not checked.
        if(canSendRequest && !string.Equals(newPassword_1,newPassword_2))
		{
            canSendRequest = false;
            SceneLogin.Instance.tipMSG.SetActive(true);
			SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("两次密码不一致，请重输！",true);
		}
		
        if(canSendRequest)
		{
			// Length is counted in UTF-16 chars: "abcde" (5) is rejected, "abcdef" (6) passes, and
			// 21 chars is rejected.
			if(newPassword_1.Length < 6 || newPassword_1.Length > 20)
			{
				canSendRequest=false;
				SceneLogin.Instance.tipMSG.SetActive(true);
				SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("密码长度不合法，请重输！",true);
			}
		}
		
		if(canSendRequest)
		{
			GameHall.Instance.ChangePassword(oldPassword, newPassword_1);
            SceneLogin.Instance.tipConnect.SetActive(true);
			SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("修改密码中...");
		}
	}

	public void OnBtnCancelClick()
	{
		SceneLogin.Instance.PlaySound(btn_1);
		// The 0.4 s delay lets the reverse tween started below play before Hide deactivates the
		// object.
		Invoke("Hide",0.4f);
		ReverseAnim();
	}
	
	void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnChangeUserPasswordSuccess(string str)
	{
		SceneLogin.Instance.tipConnect.SetActive(false);
		SceneLogin.Instance.tipMSG.SetActive(true);
		SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("用户密码修改成功！",false);

	}
	
	public void OnChangeUserPasswordFail(string str)
	{
		SceneLogin.Instance.tipConnect.SetActive(false);
		SceneLogin.Instance.tipMSG.SetActive(true);
		SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str,true);
	}

	void PlayAnim()
	{
		container.GetComponent<TweenScale>().PlayForward();
	}
	
	void ResetAnim()
	{
		container.GetComponent<TweenScale>().ResetToBeginning();
	}
	
	void ReverseAnim()
	{
		container.GetComponent<TweenScale>().PlayReverse();
	}
}
