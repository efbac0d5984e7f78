/*
 * Pop-up where the player picks a payment channel for one good. Init must run first: it finds the
 * child labels and buttons by name, caches them and wires their clicks. Open then fills in the
 * good's name and price from PayManager, remembers the id and shows the panel. Each pay button
 * plays the click sound, passes the remembered id to PayManager and hides the panel. Close reports
 * a cancellation instead.
 */
using UnityEngine;

public class ChoisePayMode : MonoBehaviour {
    /// <summary>
    /// Set by Open and read by the pay handlers, so it stays 0 until Open has run.
    /// </summary>
    int goodSelectedId;

    UILabel lblGoodName;
    UILabel lblPrice;

    UIButton btnWxPay;
    UIButton btnAliPay;
    UIButton btnIOSPay;

    AudioSource audio;
    AudioClip clip;

    public void Init(AudioClip clip) {
        this.clip = clip;
        audio = transform.GetComponent<AudioSource>();

        lblGoodName = transform.Find("lblGoodName").GetComponent<UILabel>();
        lblPrice = transform.Find("lblGoodPrice").GetComponent<UILabel>();

        btnWxPay = transform.Find("btnWxpay").GetComponent<UIButton>();
        btnAliPay = transform.Find("btnAlipay").GetComponent<UIButton>();
        btnIOSPay = transform.Find("btnIOSPay").GetComponent<UIButton>();
        UIButton btnClose = transform.Find("btnClose").GetComponent<UIButton>();

        EventDelegate.Add(btnWxPay.onClick, WxPay);
        EventDelegate.Add(btnAliPay.onClick, AliPay);
        EventDelegate.Add(btnIOSPay.onClick, IOSPay);
        EventDelegate.Add(btnClose.onClick, Close);
    }

    public void Open(int goodId) {

        lblGoodName.text = PayManager.Instance.GetGoodName(goodId);
        lblPrice.text = PayManager.Instance.GetGoodPrice(goodId) + "元";
        goodSelectedId = goodId;

        gameObject.SetActive(true);
        btnWxPay.gameObject.SetActive(true);
        btnAliPay.gameObject.SetActive(true);
        // Only the two non-iOS channels are shown on open; the iOS button is wired but stays
        // hidden.
        btnIOSPay.gameObject.SetActive(false);
    }

    public void Close() {
        PlaySound();
        gameObject.SetActive(false);
        PayManager.Instance.OnTransactionCancelled(null);
    }

    public void WxPay() {
        PlaySound();
        PayManager.Instance.WXPay(goodSelectedId);
        gameObject.SetActive(false);
    }

    public void AliPay() {
        PlaySound();
        PayManager.Instance.AliPay(goodSelectedId);
        gameObject.SetActive(false);
    }

    public void IOSPay() {
        PlaySound();
        PayManager.Instance.IOSPay(goodSelectedId);
        gameObject.SetActive(false);
    }

    private void PlaySound() {
        // No sound plays when the global sound switch is off.
        if (UserInfo.isSoundOpen) {
            audio.PlayOneShot(clip);
        }
    }
}
