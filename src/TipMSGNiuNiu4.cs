/*
 * Tip that scales in when enabled and resets its tween when disabled. Restart requests seat data
 * and hides the tip, and return disconnects and loads the login scene.
 */
using UnityEngine;

public class TipMSGNiuNiu4 : MonoBehaviour {
	public UIButton btnRestart;
	public UIButton btnReturn;
	public UILabel lblTip;
	public AudioClip btnAudio_2;
	
	void Start () {
		EventDelegate.Add (btnRestart.onClick, OnBtnRestartClick);
		EventDelegate.Add (btnReturn.onClick, OnBtnReturnClick);
	}
	
	void OnEnable(){
		gameObject.GetComponent<TweenScale> ().PlayForward ();
	}
	
	void OnDisable(){
		gameObject.GetComponent<TweenScale> ().ResetToBeginning ();
	}
	
	public void InitShow(string str){
		lblTip.text = str; 
	}
	
	public void OnBtnRestartClick(){
		SceneNiuNiu4.Instance.PlaySound(btnAudio_2);
		GameBase.Instance.GetSeatMSG ();
		gameObject.SetActive (false);
	}
	
	public void OnBtnReturnClick(){
		SceneNiuNiu4.Instance.PlaySound(btnAudio_2);
		GameBase.Instance.BreakConnect ();
		Application.LoadLevel ("SceneLogin");
	}
}
