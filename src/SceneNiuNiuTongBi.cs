/*
 * Scene singleton that holds this game's dialog and tip objects and its music and sound sources;
 * other panels reach them through Instance. Each frame it checks for a connection error and
 * replaces any open message or quit tip with a connection-error tip.
 */
using UnityEngine;

public class SceneNiuNiuTongBi : MonoBehaviour {

    private static SceneNiuNiuTongBi _instance;  //单例
    public static SceneNiuNiuTongBi Instance
    {
        get { return _instance; }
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

    private void Awake()
    {
        // Instance is null until Awake runs, and a later Awake replaces it.
        _instance = this;
    }

    void Start()
    {
        PlayMusic(bgMusic, true);
    }

    void Update()
    {
        if (GameBase.Instance.isConnectError && !UserInfo.isForceQuit)
        {
            tipMsg.SetActive(false);
            tipQuit.SetActive(false);

            tipConnectError.SetActive(true);
            tipConnectError.GetComponent<TipConnectError>().InitShow("网络连接异常，请重新登录!");

            // Clearing the flag shows the error tip once per reported error rather than on every
            // frame.
            GameBase.Instance.isConnectError = false;
            UserInfo.isForceQuit = false;
        }
    }

    public void PlayMusic(AudioClip clip, bool isLoop)
    {
        if (UserInfo.isMusicOpen)
        {
            audioMusic.clip = clip;
            audioMusic.loop = isLoop;
            audioMusic.Play();
        }
        else
        {
            // With music off, the clip is ignored and playback stops.
            audioMusic.Stop();
        }
       
    }

    public void PlaySound(AudioClip clip)
    {
        if (UserInfo.isSoundOpen)
        {
            audioSound.PlayOneShot(clip);
        }
    }
}
