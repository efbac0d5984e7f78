/*
 * Offers an app update. InitShow picks one of two prompts depending on whether the update is
 * forced, and either confirm button hides both prompts, shows a progress slider and starts the
 * DownloadAPK coroutine. The coroutine fetches the package with WWW and copies its progress into
 * the slider every 0.1 s through RefreshSlider. It then writes the bytes under persistentDataPath
 * and asks the current Android activity to open the file through its OpenAPK method.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class DlgVersionUpdate : MonoBehaviour
{
	public GameObject tip_1;
	public GameObject tip_2;
	public GameObject slideLoad;
	public UIButton btnConfirm_1;
	public UIButton btnConfirm_2;
	public UIButton btnCancel_2;
	public UILabel lblLoadTip;
	public UILabel lblTip;
	
	/// <summary>
	/// Shared between DownloadAPK and RefreshSlider; RefreshSlider reads it, so it must be assigned
	/// before the repeating call starts.
	/// </summary>
	private WWW www;
	private string url="http://down.jalnetix.example/download/mlhgame.apk";

	// Use this for initialization
	void Start ()
	{
		InitUIEvent();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnEnable()
	{
		GetComponent<TweenScale>().PlayForward();
	}
	
	void OnDisable()
	{
		GetComponent<TweenScale>().ResetToBeginning();
	}

	void InitUIEvent()
	{
		EventDelegate.Add(btnConfirm_1.onClick,OnBtnConfirm_1_Click);
		EventDelegate.Add(btnConfirm_2.onClick,OnBtnConfirm_2_Click);
		EventDelegate.Add(btnCancel_2.onClick,OnBtnConcel_2_Click);
	}

	public void InitShow(bool isForceUpdate)
	{
		if(isForceUpdate)
		{
			tip_1.SetActive(true);
			tip_2.SetActive(false);
		}
		else
		{
            tip_1.SetActive(false);
			tip_2.SetActive(true);
		}
	}

	public void OnBtnConfirm_1_Click()
	{
		StartCoroutine(DownloadAPK());
		
		tip_1.SetActive(false);
		tip_2.SetActive(false);
		slideLoad.SetActive(true);
		lblTip.text="正在下载游戏...";
	}

	public void OnBtnConfirm_2_Click()
	{
		tip_1.SetActive(false);
		tip_2.SetActive(false);
		slideLoad.SetActive(true);
		lblTip.text="正在下载游戏...";
		StartCoroutine("DownloadAPK");
	}

	public void OnBtnConcel_2_Click()
	{
		gameObject.SetActive(false);
	}
	
	IEnumerator DownloadAPK()
	{
		www=new WWW(url);
		// Scheduled right after www is assigned, so www is already set when the first refresh
		// runs.
		InvokeRepeating("RefreshSlider",0.0f,0.1f);
		
		yield return www;
		// Success requires an empty error string; any error text shows the download-failed label
		// and nothing is written to disk.
		if(www.isDone && string.IsNullOrEmpty(www.error))
		{
			lblTip.text="下载完成！";
			Debug.LogError(Application.dataPath);
			File.WriteAllBytes(Application.persistentDataPath + "/mlhgame.apk",www.bytes);
			
			try
			{
				using(AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using(AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						jo.Call("OpenAPK",Application.persistentDataPath + "/mlhgame.apk");
					}
				}
			}
			catch(System.Exception e)
			{
				Debug.LogError(e.ToString());
				lblTip.text="安装失败！";
			}
		}
		else
		{
			lblTip.text="下载失败！";
		}
	}

	void RefreshSlider()
	{
		slideLoad.GetComponent<UISlider>().value=www.progress;
		// For example, a progress of 0.375 gives (int)37.5 = 37, shown as "37%".
		lblLoadTip.text=(int)(100*www.progress) + "%";
	}
}
