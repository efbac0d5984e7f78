/*
 * Settings dialog that shows the music, sound and phone-lock flags from UserInfo as switch
 * sprites. Music and sound toggles are saved through PlayerPrefs. The lock request goes to
 * GameHall, and the lock button stays inert until GameHall raises getLockDeviceEvent, which runs
 * InitGameSetting again. Enabling the dialog refreshes it and scales it in, and cancelling scales
 * it out before hiding it.
 */
using UnityEngine;

public class DlgSettingNiuNiuTongBi : MonoBehaviour {
	
	public Transform container;
	public UIButton btnSwitchUser;
	public UIButton btnSwitchMusic;
	public UIButton btnSwitchSound;
	public UIButton btnHelp;
	public UIButton btnCancel;
	public UIButton btnLock;
	
	public UILabel lblVersion;
	public UILabel lblUserName;
	
	public AudioClip btn_1;
	
	/// <summary>
	/// Cleared after a lock click so repeated clicks send no further requests. Only InitGameSetting
	/// sets it back.
	/// </summary>
	private bool isBtnLockEnable=true;
	
	void Start () {
		InitUiEvent ();
		// This subscription is removed in OnDestroy, so the event never calls into a destroyed
		// dialog through this handler.
		GameHall.Instance.getLockDeviceEvent += InitGameSetting;
	}

	void OnEnable(){
		InitGameSetting ();
		PlayAnim ();
	}
	
	void OnDestroy(){
		GameHall.Instance.getLockDeviceEvent -= InitGameSetting;
	}
	
	private void InitGameSetting(){
		// Unity's object test is false once the object is destroyed, which guards calls arriving
		// through the event.
		if (gameObject) {
			lblUserName.text = UserInfo.userName;
			lblVersion.text = UserInfo.gameVersion;
			
			if (UserInfo.isMusicOpen) {
				// Both the current sprite and the button's normal-state sprite are set, so hover
				// or press transitions return to the matching image.
				btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_open";
				btnSwitchMusic.normalSprite = "switch_open";
			}else{
				btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_close";
				btnSwitchMusic.normalSprite = "switch_close";
			}
			
			if (UserInfo.isSoundOpen) {
				btnSwitchSound.transform.GetComponent<UISprite>().spriteName = "switch_open";
				btnSwitchSound.normalSprite = "switch_open";
			}else{
				btnSwitchSound.transform.GetComponent<UISprite>().spriteName = "switch_close";
				btnSwitchSound.normalSprite = "switch_close";
			}
			
			if (UserInfo.isPhoneLock) {
				btnLock.GetComponent<UISprite>().spriteName = "lock";
				btnLock.normalSprite = "lock";
			}else{
				btnLock.GetComponent<UISprite>().spriteName = "unlock";
				btnLock.normalSprite = "unlock";
			}
			isBtnLockEnable = true;
		}
	}
	
	private void InitUiEvent(){
		EventDelegate.Add (btnSwitchUser.onClick, OnBtnSwitchUserClick);
		EventDelegate.Add (btnSwitchMusic.onClick, OnBtnSwitchMusicClick);
		EventDelegate.Add (btnSwitchSound.onClick, OnBtnSwitchSoundClick);
		EventDelegate.Add (btnHelp.onClick, OnBtnHelpClick);
		EventDelegate.Add (btnCancel.onClick, OnBtnCancelClick);
		EventDelegate.Add (btnLock.onClick,OnBtnLockClick);
	}
	
	public void OnBtnSwitchUserClick(){
		SceneNiuNiuTongBi.Instance.PlaySound(btn_1);
		// Both connections are closed and isSwitchUser is set before the login scene loads.
		GameBase.Instance.BreakConnect();
		GameHall.Instance.BreakConnect();
		UserInfo.isSwitchUser = true;
		Application.LoadLevel ("SceneLogin");
	}
	
	public void OnBtnSwitchMusicClick(){
		SceneNiuNiuTongBi.Instance.PlaySound(btn_1);
		if (UserInfo.isMusicOpen) {
			UserInfo.isMusicOpen=false;
			PlayerPrefs.SetInt("isMusicOpen",0);
			btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_close";
			btnSwitchMusic.normalSprite = "switch_close";
		}else{
			UserInfo.isMusicOpen=true;
			PlayerPrefs.SetInt("isMusicOpen",1);
			btnSwitchMusic.transform.GetComponent<UISprite>().spriteName = "switch_open";
			btnSwitchMusic.normalSprite = "switch_open";
		}
		// Replays background music, or stops it, according to the flag just flipped.
		SceneNiuNiuTongBi.Instance.PlayMusic(SceneNiuNiuTongBi.Instance.bgMusic,true);
	}
	
	public void OnBtnSwitchSoundClick(){
		SceneNiuNiuTongBi.Instance.PlaySound(btn_1);
		if (UserInfo.isSoundOpen) {
			UserInfo.isSoundOpen=false;
			PlayerPrefs.SetInt("isSoundOpen",0);
			btnSwitchSound.transform.GetComponent<UISprite>().spriteName = "switch_close";
			btnSwitchSound.normalSprite = "switch_close";
		}else{
			UserInfo.isSoundOpen=true;
			PlayerPrefs.SetInt("isSoundOpen",1);
			btnSwitchSound.transform.GetComponent<UISprite>().spriteName = "switch_open";
			btnSwitchSound.normalSprite = "switch_open";
		}
	}
	
	public void OnBtnHelpClick(){
		SceneNiuNiuTongBi.Instance.PlaySound(btn_1);
		SceneNiuNiuTongBi.Instance.dlgHelp.SetActive(true);
		// Rewinding the tween makes the next opening scale in from the start.
		ResetAnim();
		gameObject.SetActive (false);
	}
	
	public void OnBtnCancelClick(){
		SceneNiuNiuTongBi.Instance.PlaySound(btn_1);
		ReverseAnim();
		// The 0.4 s delay lets the reverse tween play before the object is deactivated.
		Invoke("HidePanel",0.4f);
	}
	
	public void OnBtnLockClick(){
		if (isBtnLockEnable) {
			if (UserInfo.isPhoneLock) {
				btnLock.GetComponent<UISprite>().spriteName = "unlock";
				btnLock.normalSprite = "unlock";
				GameHall.Instance.LockPhone(false);
			}else{
				GameHall.Instance.LockPhone(true);
				btnLock.normalSprite = "lock";
				btnLock.GetComponent<UISprite>().spriteName = "lock";
			}
			isBtnLockEnable=false;
		}
	}
	
	private void HidePanel(){
		gameObject.SetActive (false);
	}
	
	private void PlayAnim(){
		container.GetComponent<TweenScale> ().PlayForward ();
	}
	
	private void ResetAnim(){
		container.GetComponent<TweenScale> ().ResetToBeginning ();
	}
	
	private void ReverseAnim(){
		container.GetComponent<TweenScale> ().PlayReverse ();
	}
}
