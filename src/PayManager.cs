/*
 * Starts in-app payments for four coin packs: on Android through Java methods on the current Unity
 * activity, and on iOS through EasyStoreKit. Each pay method records the price, the coin amount
 * (price times 10000) and the pay source in UserInfo. On iOS, IOSPay stores the chosen product
 * identifier and asks the store to load products. OnProductsLoaded then buys that identifier, and
 * a completed purchase reports success, raises iosPayEndEvent and posts a form with an MD5 digest
 * to a server by coroutine. Store events are subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.InteropServices;
using static Umeng.GA;

public class PayManager : MonoBehaviour
{
    public delegate void iosPayEndDelegate(bool isSuccess);//ios支付时的委托
    /// <summary>
    /// Raised with true after an iOS purchase completes and with false after one fails or is
    /// cancelled; it is only raised when it has subscribers.
    /// </summary>
    public event iosPayEndDelegate iosPayEndEvent;

    //安卓调用java内的易收钱sdk所传值
    public enum PayMode : int
    {
        Android_WX = 3,//微信
    }

    private static PayManager _instance;

    public static PayManager Instance
    {
        get
        {
            // Creates a new GameObject carrying a PayManager on first access. Only this getter
            // assigns _instance, so a PayManager added to a scene by other means is not returned
            // here.
            if (_instance == null)
            {
                GameObject pm = new GameObject("pluginManager");
                _instance = pm.AddComponent<PayManager>();  
            }
            return _instance;
        }
    }

    //商品名称
    private string[] goodName = { "米乐汇6万金币", "米乐汇18万金币", "米乐汇30万金币", "米乐汇50万金币" };

    //商品实际价格，四舍五入
    private float[] goodPrice = { 6, 18, 30, 50 };

    //商品标识
    private string[] productIdentifiers = {
        "com.jalnetix.mlhgame.coins_6w",
        "com.jalnetix.mlhgame.coins_18w",
        "com.jalnetix.mlhgame.coins_30w",
        "com.jalnetix.mlhgame.coins_50w",
    };

    [DllImport("__Internal")]
    private static extern int pay(string goodName, string userId, float price);


    //移动cp标识符
    private string userFlag = "YOUR_CP_FLAG";
    private string url = "http://iospay.jalnetix.example/ios.aspx";
    /// <summary>
    /// Set by IOSPay and read by OnProductsLoaded, so the buy targets the pack chosen by the latest
    /// IOSPay call.
    /// </summary>
    private string identifierSelected;

    void Start()
    {
        // Registers the four pack identifiers with the store kit before any IOSPay call can load
        // products.
        EasyStoreKit.AssignIdentifiers(productIdentifiers);
        ConfigureStoreKitEvents();
    }

    void OnDestroy()
    {
        CancelStoreKitEvents();
    }

    /// <summary>
    /// 安卓：微信支付
    /// </summary>
    /// <param name="goodId"></param>
    public void WXPay(int goodId)
    {
        // Any exception, including one from an out-of-range goodId, is swallowed, and the UserInfo
        // fields below are then left unset.
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The third argument joins the user ID and the pay mode code, so user 123
                    // gives "123,3".
                    jo.Call("wxPay", goodName[goodId], goodPrice[goodId].ToString(), UserInfo.userID +","+ (int)(PayMode.Android_WX));
                }
            }
            UserInfo.payCash = goodPrice[goodId];
            // For example, goodId 1 gives a price of 18 and 180000 coins.
            UserInfo.payCoin = goodPrice[goodId] * 10000f;
            UserInfo.paySource = PaySource.WXPay;
        }
        catch (Exception)
        { }
    }

    /// <summary>
    /// 安卓：支付宝支付
    /// </summary>
    /// <param name="goodId"></param>
    public void AliPay(int goodId)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Unlike WXPay, this calls the Java method pay, passes the user ID before the
                    // price, and adds no pay mode.
                    jo.Call("pay", goodName[goodId], UserInfo.userID.ToString(), goodPrice[goodId].ToString());
                }
            }
            UserInfo.payCash = goodPrice[goodId];
            UserInfo.payCoin = goodPrice[goodId] * 10000f;
            UserInfo.paySource = PaySource.支付宝;
        }
        catch (Exception)
        { }
    }

    /// <summary>
    /// ios中appstore的支付请求
    /// </summary>
    /// <param name="goodId"></param>
    public void IOSPay(int goodId)
    {
        // There is no try block here, so an out-of-range goodId throws before anything else runs.
        identifierSelected = productIdentifiers[goodId];
        // If payments are not allowed, no products load and no purchase starts, yet UserInfo is
        // still updated below.
        if (EasyStoreKit.CanMakePayments())
        {
            EasyStoreKit.LoadProducts();
        }
        UserInfo.payCash = goodPrice[goodId];
        UserInfo.payCoin = goodPrice[goodId] * 10000f;
        UserInfo.paySource = PaySource.AppStore;
    }

    public string GetGoodName(int goodId)
    {
        return goodName[goodId];
    }

    public float GetGoodPrice(int goodId)
    {
        return goodPrice[goodId];
    }

    /*******************ios 端计费监听事件******************/
    private void ConfigureStoreKitEvents()
    {
        EasyStoreKit.productsLoadedEvent += OnProductsLoaded;
        EasyStoreKit.transactionPurchasedEvent += OnTransactionPurchased;
        EasyStoreKit.transactionFailedEvent += OnTransactionFailed;
        EasyStoreKit.transactionCancelledEvent += OnTransactionCancelled;
    }

    private void CancelStoreKitEvents()
    {
        EasyStoreKit.productsLoadedEvent -= OnProductsLoaded;
        EasyStoreKit.transactionPurchasedEvent -= OnTransactionPurchased;
        EasyStoreKit.transactionFailedEvent -= OnTransactionFailed;
        EasyStoreKit.transactionCancelledEvent -= OnTransactionCancelled;
    }

    void OnProductsLoaded(StoreKitProduct[] products)
    {
        // Buys one unit of the pack chosen by the latest IOSPay call.
        EasyStoreKit.BuyProductWithIdentifier(identifierSelected, 1);
    }

    void OnTransactionPurchased(string flag)
    {
        // Success goes to the hall and to subscribers before the server request is built.
        GameHall.Instance.OnPaySuccess(string.Empty);
        if (iosPayEndEvent != null)
            iosPayEndEvent(true);
        string userID = UserInfo.userID.ToString();
        string productIdentifier = string.Empty;
        string userIdentifier = string.Empty;
        string coinCount = string.Empty;
        string productPrice = string.Empty;
        string md5 = string.Empty;

        // flag is split on '$': part 0 is the product identifier and part 1 the user identifier.
        // With fewer than two parts, every field stays empty and the form is still posted.
        string[] strArr = flag.Split(new char[] { '$' });
        if (strArr.Length > 1)
        {
            productIdentifier = strArr[0];
            userIdentifier = strArr[1];

            // An identifier that matches none of the four packs leaves coinCount and productPrice
            // empty.
            if (string.Equals(productIdentifier,productIdentifiers[0]))
            {
                coinCount = "60000";
                productPrice = "6";
            }

            if (string.Equals(productIdentifier, productIdentifiers[1]))
            {
                coinCount = "180000";
                productPrice = "18";
            }

            if (string.Equals(productIdentifier, productIdentifiers[2]))
            {
                coinCount = "300000";
                productPrice = "30";
            }

            if (string.Equals(productIdentifier, productIdentifiers[3]))
            {
                coinCount = "500000";
                productPrice = "50";
            }

            // The digest covers these six values in this order and ends with userFlag, which is
            // not itself sent in the form.
            string str = userID + productIdentifier + userIdentifier + coinCount + productPrice + userFlag;

            md5 = GetMd5(str);
        }

        //发送服务器加币添钻请求
        WWWForm form = new WWWForm();
        form.AddField("userID", UserInfo.userID);
        form.AddField("productIdentifier", productIdentifier);
        form.AddField("userIdentifier", userIdentifier);
        form.AddField("coinCount", coinCount);
        form.AddField("productPrice", productPrice);
        form.AddField("md5", md5);
        StartCoroutine(SendHttpRequest(url, form));
    }

    IEnumerator SendHttpRequest(string url, WWWForm form)
    {
        //send http-post request by WWW method
        WWW www = new WWW(url, form);
        // The coroutine waits for the request to finish; the response is not read.
        yield return www;
    }

    private void OnTransactionFailed(string productIdentifier, string errorMessage)
    {
        if (iosPayEndEvent != null)
            iosPayEndEvent(false);
    }

    public void OnTransactionCancelled(string productIdentifier)
    {
        if (iosPayEndEvent != null)
            iosPayEndEvent(false);
    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters, two for each byte.
    /// </summary>
    public string GetMd5(string s)
    {
        MD5 md5 = MD5.Create();
        byte[] bytes = Encoding.UTF8.GetBytes(s);
        byte[] hashs = md5.ComputeHash(bytes);
        string str = string.Empty;
        foreach (var item in hashs)
        {
            str += item.ToString("x2");
        }
        return str;
    }
}
