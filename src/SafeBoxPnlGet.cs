/*
 * Runs the safe-box withdrawal page. RefreshPanelShow uses UserInfo.gameID to show the current
 * game's name, the coins in the safe box and the coins in that game, and it clears both inputs.
 * Confirm sends the amount and password through GameHall.GetMoney. GameHall's success, fail, coin
 * and open events, subscribed in Start and removed in OnDestroy, close the connecting tip, show a
 * message or refresh the page.
 */
using UnityEngine;

using cyteLix.Net.protcol;

public class SafeBoxPnlGet : MonoBehaviour
{
	public UIButton btnCharge;
	public UIButton btnConfirm;
	public UILabel lblGame;
	public UILabel lblCoinCountInSafeBox;
	public UILabel lblCoinCountInGame;
	public UIInput inputCoinCount;
	public UIInput inputSafeBoxPassword;

	public AudioClip btn_2;

	/// <summary>
	/// Holds the password sent with the last request; it is copied into UserInfo only when the
	/// success event arrives.
	/// </summary>
	private string safeBoxPassword;

	// Use this for initialization
	void Start ()
	{
		InitUIEvent();
		GameHall.Instance.getCoinFromSafeBoxSuccessEvent += OnGetCoinSuccess;
		GameHall.Instance.getCoinFromSafeBoxFailEvent += OnGetCoinFail;
		GameHall.Instance.getGameCoinEvent += OnGetGameCoinSuccess;
		GameHall.Instance.openSafeBoxEvent += OnOpenSafeBox;
	}

	void OnEnable()
	{
		RefreshPanelShow();
	}

	void OnDestroy()
	{
		GameHall.Instance.getCoinFromSafeBoxSuccessEvent -= OnGetCoinSuccess;
		GameHall.Instance.getCoinFromSafeBoxFailEvent -= OnGetCoinFail;
		GameHall.Instance.getGameCoinEvent -= OnGetGameCoinSuccess;
		GameHall.Instance.openSafeBoxEvent -= OnOpenSafeBox;
	}

	public void RefreshPanelShow()
	{
		// An unknown game ID leaves all three labels as they were, but the inputs are still
		// cleared.
		switch(UserInfo.gameID)
		{
		case 10900200:
			lblGame.text = "二人牛牛";
			// "{0:n}" adds group separators and two decimals, and splitting on '.' drops the
			// decimals: 1234567 becomes "1,234,567.00" and then "1,234,567" under a culture that
			// uses '.' as the decimal separator.
			lblCoinCountInSafeBox.text=string.Format("{0:n}",UserInfo.userCoinInSafeBox).Split('.')[0];
			lblCoinCountInGame.text=string.Format("{0:n}",UserInfo.userCoinInLiangRenNiuNiu).Split('.')[0];
			break;
		case 10900400:
			lblGame.text = "四人牛牛";
			lblCoinCountInSafeBox.text=string.Format("{0:n}",UserInfo.userCoinInSafeBox).Split('.')[0];
			lblCoinCountInGame.text=string.Format("{0:n}",UserInfo.userCoinInSiRenNiuNiu).Split('.')[0];
			break;
		case 10900600:
			lblGame.text = "通比牛牛";
			lblCoinCountInSafeBox.text=string.Format("{0:n}",UserInfo.userCoinInSafeBox).Split('.')[0];
			lblCoinCountInGame.text=string.Format("{0:n}",UserInfo.userCoinInTongBiNiuNiu).Split('.')[0];
			break;
		case 70601800:
			lblGame.text = "李逵劈鱼";
			lblCoinCountInSafeBox.text=string.Format("{0:n}",UserInfo.userCoinInSafeBox).Split('.')[0];
			lblCoinCountInGame.text=string.Format("{0:n}",UserInfo.userCoinFishGame).Split('.')[0];
			break;
		}
        inputSafeBoxPassword.value=null;
		inputCoinCount.value=null;
	}
	
	void InitUIEvent()
	{
		EventDelegate.Add(btnCharge.onClick,OnBtnChargeClick);
		EventDelegate.Add(btnConfirm.onClick,OnBtnConfirmClick);
		EventDelegate.Add(inputSafeBoxPassword.GetComponent<UIButton>().onClick,OnInputSafeBoxPasswordClick);
	}

	public void OnBtnChargeClick()
	{
		SceneLogin.Instance.PlaySound(btn_2);
		SceneLogin.Instance.dlgSafeBox.GetComponent<DlgSafeBox>().ResetAnim();
		SceneLogin.Instance.dlgSafeBox.SetActive(false);
		SceneLogin.Instance.dlgCharge.SetActive(true);
	}

	public void OnBtnConfirmClick()
	{
		SceneLogin.Instance.PlaySound(btn_2);
		// The only check is that the amount is not empty; the password is sent exactly as typed.
		if(inputCoinCount.value.Length > 0)
		{
			int CoinNumber=int.Parse(inputCoinCount.value);
			safeBoxPassword=inputSafeBoxPassword.value;
			GameHall.Instance.GetMoney(CoinNumber,safeBoxPassword);
			SceneLogin.Instance.tipConnect.SetActive(true);
			SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("从保险箱取款中...");
		}
	}

	public void OnInputSafeBoxPasswordClick()
	{
		// Hides the lblTip child once the password field is clicked.
		inputSafeBoxPassword.transform.Find("lblTip").gameObject.SetActive(false);
	}
	
	public void OnOpenSafeBox()
	{
		RefreshPanelShow();
	}

	public void OnGetCoinSuccess()
	{
		UserInfo.safeBoxPassword=safeBoxPassword;
		RefreshPanelShow();
		SceneLogin.Instance.tipConnect.SetActive(false);
		SceneLogin.Instance.tipMSG.SetActive(true);
		SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("取款成功",false);
	}
	
	public void OnGetCoinFail(string str)
	{
		SceneLogin.Instance.tipConnect.SetActive(false);
		SceneLogin.Instance.tipMSG.SetActive(true);
		SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str,true);
	}
	
	public void OnGetGameCoinSuccess(int coinCount)
	{
		RefreshPanelShow();
	}
}
