/*
 * Offers four fixed coin packages and starts an Alipay payment through the current Android
 * activity when one is clicked. Each purchase handler plays the click sound if sound is on. It
 * then calls the activity's AliPay method with a description, the user ID and a price string, and
 * stores the price, coin amount and payment source in UserInfo. The container scales in each time
 * the panel is enabled, and cancel reverses that tween before deactivating the panel.
 */
using UnityEngine;
public class DlgChargeSceneNiuNiu2 : MonoBehaviour {

    public Transform container;
    public UIButton btnGoods_1, btnGoods_2, btnGoods_3, btnGoods_4, btnCancel;
    public AudioClip btn_1;

	// Use this for initialization
	void Start () {
        InitUIEvent();
	}

    /// <summary>
    /// OnEnable runs on every activation, so the scale-in plays each time the panel is shown.
    /// </summary>
    private void OnEnable()
    {
        PlayAnim();
    }

    private void InitUIEvent()
    {
        // Handlers are wired in Start, which runs once per object, so showing the panel again does
        // not add duplicate handlers.
        EventDelegate.Add(btnGoods_1.onClick, OnBtnGoods01Click);
        EventDelegate.Add(btnGoods_2.onClick, OnBtnGoods02Click);
        EventDelegate.Add(btnGoods_3.onClick, OnBtnGoods03Click);
        EventDelegate.Add(btnGoods_4.onClick, OnBtnGoods04Click);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
    }

    public void OnBtnGoods01Click()
    {
        if (UserInfo.isSoundOpen) GetComponent<AudioSource>().PlayOneShot(btn_1);

        // Any exception, such as the Java class being unavailable off Android, is caught and
        // ignored. The UserInfo fields are set after the call, so they stay unchanged when it
        // throws.
        try
        {
            //调用支付宝支付
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The price is passed as a string: 6 + "" yields "6". The four packages pair
                    // prices with coins as 6/100000, 10/150000, 20/300000 and 50/750000.
                    jo.Call("AliPay", "小牛游戏10万金币", UserInfo.userID.ToString(), 6 + "");
                    UserInfo.payCash = 6;
                    UserInfo.payCoin = 100000;
                    UserInfo.paySource = Umeng.GA.PaySource.支付宝;
                }
            }
        }
        catch (System.Exception e) { }
    }

    public void OnBtnGoods02Click()
    {
        if (UserInfo.isSoundOpen) GetComponent<AudioSource>().PlayOneShot(btn_1);

        try
        {
            //调用支付宝支付
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("AliPay", "小牛游戏15万金币", UserInfo.userID.ToString(), 10 + "");
                    UserInfo.payCash = 10;
                    UserInfo.payCoin = 150000;
                    UserInfo.paySource = Umeng.GA.PaySource.支付宝;
                }
            }
        }
        catch (System.Exception e) { }

    }
    public void OnBtnGoods03Click()
    {
        if (UserInfo.isSoundOpen) GetComponent<AudioSource>().PlayOneShot(btn_1);

        try
        {
            //调用支付宝支付
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("AliPay", "小牛游戏30万金币", UserInfo.userID.ToString(), 20 + "");
                    UserInfo.payCash = 20;
                    UserInfo.payCoin = 300000;
                    UserInfo.paySource = Umeng.GA.PaySource.支付宝;
                }
            }
        }
        catch (System.Exception e) { }
    }

    public void OnBtnGoods04Click()
    {
        if (UserInfo.isSoundOpen) GetComponent<AudioSource>().PlayOneShot(btn_1);

        try
        {
            //调用支付宝支付
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("AliPay", "小牛游戏75万金币", UserInfo.userID.ToString(), 50 + "");
                    UserInfo.payCash = 50;
                    UserInfo.payCoin = 750000;
                    UserInfo.paySource = Umeng.GA.PaySource.支付宝;
                }
            }
        }
        catch (System.Exception e) { }
    }


    public void OnBtnCancelClick()
    {
        ReverseAnim();
        // The half-second delay lets the reversed scale tween play before HidePanel deactivates
        // the object. The next OnEnable plays it forward again.
        Invoke("HidePanel", 0.5f);
        SceneNiuNiu2.Instance.PlaySound(btn_1);
    }

    private void HidePanel()
    {
        gameObject.SetActive(false);
    }

    private void PlayAnim()
    {
        container.GetComponent<TweenScale>().PlayForward();
    }
    private void ResetAnim()
    {
        container.GetComponent<TweenScale>().ResetToBeginning();
    }
    private void ReverseAnim()
    {
        container.GetComponent<TweenScale>().PlayReverse();
    }

}
