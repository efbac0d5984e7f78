/*
 * Charge dialog with four goods buttons; each plays the click sound and opens the ChoisePayMode
 * pop-up with ids 0 to 3, so button order is the good id. Start wires the buttons, picks the pad
 * or phone logo by aspect ratio, hands the click clip to the pop-up and subscribes to PayManager's
 * iOS pay-end event. Each enable replays the intro tweens with a random tip. Each disable rewinds
 * the typewriter labels and hides the connect tip.
 */
using UnityEngine;

public class DlgCharge : MonoBehaviour {

    /// <summary>
    /// PlayAnim picks an index with Random.Range over this array's length, so it needs at least one
    /// entry.
    /// </summary>
    public string[] strTips;

    public GameObject tipConnect;
    public GameObject container;
    public GameObject bgTip;
    public GameObject logo_phone;
    public GameObject logo_pad;
    public UILabel lblTip_pad;
    public UILabel lblTip_phone;
    public UIButton btnGoods_1;
    public UIButton btnGoods_2;
    public UIButton btnGoods_3;
    public UIButton btnGoods_4;
    public UIButton btnCancel;
    public AudioClip btn_1;

    /// <summary>
    /// Raised at once by the cancel handler, before the delayed hide runs.
    /// </summary>
    public System.Action OnHide;

    public ChoisePayMode payMode;

    void Start() {
        InitUIEvent();
        InitShow();

        // Must run before any goods button calls Open, because Open uses the labels and buttons
        // that Init caches.
        payMode.Init(btn_1);

        PayManager.Instance.iosPayEndEvent += OnIOSPayEnd;
    }

    void OnEnable() {
        PlayAnim();
    }

    void OnDisable() {
        lblTip_phone.GetComponent<TypewriterEffect>().ResetToBeginning();
        lblTip_pad.GetComponent<TypewriterEffect>().ResetToBeginning();
        lblTip_phone.GetComponent<TypewriterEffect>().enabled = false;
        lblTip_pad.GetComponent<TypewriterEffect>().enabled = false;

        tipConnect.SetActive(false);
    }

    private void InitShow() {
        float rate = Screen.width / (float)Screen.height;
        // A ratio under 1.4 counts as a pad. For example, 1024x768 gives about 1.33 and shows
        // logo_pad, while 1920x1080 gives about 1.78 and shows logo_phone.
        if (rate < 1.4f) {
            logo_pad.SetActive(true);
            logo_phone.SetActive(false);
        }
        else {
            logo_pad.SetActive(false);
            logo_phone.SetActive(true);
        }
    }

    private void InitUIEvent() {
        EventDelegate.Add(btnGoods_1.onClick, OnBtnGoods01Click);
        EventDelegate.Add(btnGoods_2.onClick, OnBtnGoods02Click);
        EventDelegate.Add(btnGoods_3.onClick, OnBtnGoods03Click);
        EventDelegate.Add(btnGoods_4.onClick, OnBtnGoods04Click);
        EventDelegate.Add(btnCancel.onClick, OnBtnCancelClick);
    }

    #region BtnClick
    public void OnBtnGoods01Click() {
        if (UserInfo.isSoundOpen) {
            GetComponent<AudioSource>().PlayOneShot(btn_1);
        }

        payMode.Open(0);
    }

    public void OnBtnGoods02Click() {
        if (UserInfo.isSoundOpen) {
            GetComponent<AudioSource>().PlayOneShot(btn_1);
        }

        payMode.Open(1);
    }

    public void OnBtnGoods03Click() {
        if (UserInfo.isSoundOpen) {
            GetComponent<AudioSource>().PlayOneShot(btn_1);
        }

        payMode.Open(2);
    }

    public void OnBtnGoods04Click() {
        if (UserInfo.isSoundOpen) {
            GetComponent<AudioSource>().PlayOneShot(btn_1);
        }

        payMode.Open(3);
    }

    private void SelectIOSPayMode(int goodId) {
        // If the control value is above the third switchFlag entry, the purchase goes straight to
        // the iOS channel and the connect tip stays up to 30 s. Otherwise the channel pop-up opens
        // and the tip hides after 6 s.
        if (UserInfo.iosPayModeCtrl > UserInfo.switchFlag[2]) {
            PayManager.Instance.IOSPay(goodId);
            tipConnect.SetActive(true);

            // A pending hide is cancelled first so that only the newest timer can hide the tip.
            if (IsInvoking("HideTipConnect")) {
                CancelInvoke("HideTipConnect");
            }
            Invoke("HideTipConnect", 30f);
        }
        else {
            payMode.Open(goodId);
            tipConnect.SetActive(true);

            if (IsInvoking("HideTipConnect")) {
                CancelInvoke("HideTipConnect");
            }
            Invoke("HideTipConnect", 6f);
        }
    }

    public void OnBtnCancelClick() {
        ReverseAnim();
        // The 0.35 s delay lets the reverse tweens play before the object is deactivated.
        Invoke("HidePanel", 0.35f);

        if (UserInfo.isSoundOpen) {
            GetComponent<AudioSource>().PlayOneShot(btn_1);
        }

        if (OnHide != null) {
            OnHide();
        }
    }
    #endregion

    void HidePanel() {
        gameObject.SetActive(false);
    }

    void HideTipConnect() {
        tipConnect.SetActive(false);
    }

    public void OnIOSPayEnd(bool isSuccess) {
        // The connect tip goes away as soon as the iOS payment reports back, whether it succeeded
        // or not, and any pending timed hide is dropped.
        tipConnect.SetActive(false);

        if (IsInvoking("HideTipConnect")) {
            CancelInvoke("HideTipConnect");
        }
    }

    #region Anim
    void PlayAnim() {
        int index = Random.Range(0, strTips.Length);

        lblTip_phone.text = strTips[index];
        lblTip_pad.text = strTips[index];

        lblTip_phone.GetComponent<TypewriterEffect>().enabled = true;
        lblTip_pad.GetComponent<TypewriterEffect>().enabled = true;

        container.GetComponent<TweenScale>().PlayForward();
        logo_pad.GetComponent<TweenPosition>().PlayForward();
        logo_phone.GetComponent<TweenPosition>().PlayForward();
        bgTip.GetComponent<TweenPosition>().PlayForward();
    }

    void ResetAnim() {
        lblTip_phone.GetComponent<TypewriterEffect>().enabled = false;
        lblTip_pad.GetComponent<TypewriterEffect>().enabled = false;

        container.GetComponent<TweenScale>().ResetToBeginning();
        logo_pad.GetComponent<TweenPosition>().ResetToBeginning();
        logo_phone.GetComponent<TweenPosition>().ResetToBeginning();
        bgTip.GetComponent<TweenPosition>().ResetToBeginning();
    }

    void ReverseAnim() {

        // The labels are cleared before reversing, so no tip text shows while the panel shrinks.
        lblTip_phone.text = string.Empty;
        lblTip_pad.text = string.Empty;

        container.GetComponent<TweenScale>().PlayReverse();
        logo_pad.GetComponent<TweenPosition>().PlayReverse();
        logo_phone.GetComponent<TweenPosition>().PlayReverse();
        bgTip.GetComponent<TweenPosition>().PlayReverse();
    }
    #endregion
}
