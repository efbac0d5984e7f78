/*
 * Scene singleton that holds the dialogs, tips and audio sources; Awake publishes it as Instance.
 * Update polls GameBase for a connection error and shows the error tip, and audio plays only when
 * the matching UserInfo flag is on.
 */
using UnityEngine;

public class SceneNiuNiu4 : MonoBehaviour {
	
	private static SceneNiuNiu4 _instance;
	
	public static SceneNiuNiu4 Instance{
		get{
			return _instance;
		}
	}
	
	public GameObject dlgSetting;
	public GameObject dlgCharge;
	public GameObject dlgHelp;
	public GameObject tipMsg;
	public GameObject tipQuit;
	public GameObject tipConnectError;
	public GameObject tipCoin;
	public GameObject tipConnect;
	
	public AudioSource audioMusic;
	public AudioSource audioSound;
	public AudioClip bgMusic;
	
	void Awake(){
		_instance = this;
	}
	
	void Start () {
		PlayMusic (bgMusic, true);
	}
	
	void Update () {
		if (GameBase.Instance.isConnectError && !UserInfo.isForceQuit) {
			tipMsg.SetActive(false);
			tipQuit.SetActive(false);
			tipConnectError.SetActive(true);
			tipConnectError.GetComponent<TipConnectError>().InitShow("网络连接异常，请重新登录!");
			// Clearing the flag stops the tip from being set up again on every frame.
			GameBase.Instance.isConnectError = false;
			UserInfo.isForceQuit = false;
		}
	}
	
	public void PlayMusic(AudioClip clip, bool isLoop){
		if (UserInfo.isMusicOpen) {
			audioMusic.clip=clip;
			audioMusic.loop=isLoop;
			audioMusic.Play();
		}else{
			audioMusic.Stop();
		}
	}
	
	public void PlaySound(AudioClip clip){
		if (UserInfo.isSoundOpen) {
			audioSound.PlayOneShot(clip);
		}
	}
}
