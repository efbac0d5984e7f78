/*
 * Return asks for confirmation while a game is in progress, and otherwise disconnects and loads
 * the login scene. Setting opens the settings dialog.
 */
using UnityEngine;

public class PnlMainNiuNiu4 : MonoBehaviour {
	public UIButton btnReturn;
	public UIButton btnSetting;
	public AudioClip btnClip_1;
	
	void Start () {
		
		InitUIEvent();
	}
	
	
	void InitUIEvent(){
		EventDelegate.Add (btnReturn.onClick,OnBtnReturnClick);
		EventDelegate.Add (btnSetting.onClick,OnBtnSettingClick);
	}
	
	public void OnBtnReturnClick(){
		SceneNiuNiu4.Instance.PlaySound(btnClip_1);
		if (UserInfo.isInGameState) {
			SceneNiuNiu4.Instance.tipQuit.SetActive(true);
			// The text warns that leaving puts the current round into hosted mode.
			SceneNiuNiu4.Instance.tipQuit.GetComponent<TipQuit> ().InitShow ("退出后，本局游戏将自动进入托管状态！");
		} else {
			GameBase.Instance.BreakConnect();
			Application.LoadLevel ("SceneLogin");
		}
	}
	
	public void OnBtnSettingClick(){
		SceneNiuNiu4.Instance.PlaySound(btnClip_1);
		SceneNiuNiu4.Instance.dlgSetting.SetActive (true);
	}
	
}
