/*
 * Serves as the NiuNiu2 scene hub: other scripts reach its dialogs, tips and audio through the
 * static Instance, which is set only when this Start runs. Update polls GameBase for a connection
 * error and replaces any open message or quit tip with the connection-error tip. Losing
 * application focus while the charge dialog is closed disconnects and returns to login.
 */
using UnityEngine;

public class SceneNiuNiu2 : MonoBehaviour
{
    private static SceneNiuNiu2 _instance;
    public static SceneNiuNiu2 Instance { get { return _instance; } }
    //页面
    public GameObject dlgSetting;
    public GameObject dlgHelp;
    public GameObject dlgCharge;
    //游戏弹框
    public GameObject tipMsg;
    public GameObject tipQuit;
    public GameObject tipConnectError;
    public GameObject tipCoin;
    public GameObject tipConnect;
    //声音
    public AudioSource audioSound;
    public AudioSource audioMusic;
    public AudioClip clip;


    // Use this for initialization
    void Start()
    {
        _instance = this;
        this.PlayMusic(clip, true);
    }


    // Update is called once per frame
    void Update()
    {
        if (GameBase.Instance.isConnectError && !UserInfo.isForceQuit)
        {
            tipMsg.SetActive(false);
            tipQuit.SetActive(false);
            tipConnectError.SetActive(true);
            tipConnectError.GetComponent<TipConnectError>().InitShow("网络连接异常，请重新登录...");
            // Clearing the error flag makes the tip appear once per reported error instead of
            // every frame.
            GameBase.Instance.isConnectError = false;
            UserInfo.isForceQuit = false;
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (this.gameObject.activeSelf)
        {
            if (!focusStatus && !dlgCharge.activeSelf)
            {
                GameBase.Instance.BreakConnect();
                Application.LoadLevel("SceneLogin");
                UserInfo.isFocus = true;
            }
        }
    }

    //播放背景音乐
    public void PlayMusic(AudioClip clip, bool isLoop)
    {
        // With music off, the music source is stopped, so turning the setting off silences the
        // current track.
        if (UserInfo.isMusicOpen)
        {
            this.audioMusic.clip = clip;
            this.audioMusic.loop = isLoop;
            this.audioMusic.Play();
        }
        else
        {
            this.audioMusic.Stop();
        }
    }
    //播放音效
    public void PlaySound(AudioClip clip)
    {
        if (UserInfo.isSoundOpen)
        {
            this.audioSound.PlayOneShot(clip);
        }
    }
}
