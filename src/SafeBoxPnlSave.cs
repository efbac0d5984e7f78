/*
 * Safe-box deposit panel that shows the safe-box balance beside the balance for the current game
 * and sends an entered amount to GameHall.SaveMoney, covering the wait with the shared connecting
 * tip. Replies arrive through GameHall events hooked in Start and unhooked in OnDestroy. A
 * successful save or a game-coin update redraws the balances, and a failed save shows the server
 * text as a warning.
 */
using UnityEngine;

public class SafeBoxPnlSave : MonoBehaviour
{
    public UILabel lblCoinCountInSafeBox;
    public UILabel lblCoinCountInGame;
    public UIInput inputCoinSave;
    public UIButton btnCharge;
    public UIButton btnConfirm;
    public AudioClip btn_2;

	void Start ()
    {
        InitUIEvent();
        GameHall.Instance.saveCoinToSafeBoxSuccessEvent += OnSaveCoinSuccess;
        GameHall.Instance.saveCoinToSafeBoxFailEvent += OnSaveCoinFail;
        GameHall.Instance.getGameCoinEvent += OnGetGameCoinSuccess;
	}

    /// <summary>
    /// Redrawing on every show picks up balances changed while the panel was hidden and clears any
    /// previous entry.
    /// </summary>
    void OnEnable()
    {
        RefreshPanelShow();
    }

    void OnDestroy()
    {
        GameHall.Instance.saveCoinToSafeBoxSuccessEvent -= OnSaveCoinSuccess;
        GameHall.Instance.saveCoinToSafeBoxFailEvent -= OnSaveCoinFail;
        GameHall.Instance.getGameCoinEvent -= OnGetGameCoinSuccess;
    }

    void RefreshPanelShow()
    {
        // Each listed game ID picks which per-game balance to show, and an unlisted ID leaves both
        // labels as they were. The n format adds group separators and two decimals, and Split
        // drops the decimals: 1234567 becomes 1,234,567.00 and then 1,234,567 where '.' is the
        // decimal mark.
        switch (UserInfo.gameID)
        {
            case 10900200:
                lblCoinCountInSafeBox.text = string.Format("{0:n}", UserInfo.userCoinInSafeBox).Split('.')[0];
                lblCoinCountInGame.text = string.Format("{0:n}", UserInfo.userCoinInLiangRenNiuNiu).Split('.')[0];
                break;
            case 10900400:
                lblCoinCountInSafeBox.text = string.Format("{0:n}", UserInfo.userCoinInSafeBox).Split('.')[0];
                lblCoinCountInGame.text = string.Format("{0:n}", UserInfo.userCoinInSiRenNiuNiu).Split('.')[0];
                break;
            case 10900600:
                lblCoinCountInSafeBox.text = string.Format("{0:n}", UserInfo.userCoinInSafeBox).Split('.')[0];
                lblCoinCountInGame.text = string.Format("{0:n}", UserInfo.userCoinInTongBiNiuNiu).Split('.')[0];
                break;
            case 70601800:
                lblCoinCountInSafeBox.text = string.Format("{0:n}", UserInfo.userCoinInSafeBox).Split('.')[0];
                lblCoinCountInGame.text = string.Format("{0:n}", UserInfo.userCoinFishGame).Split('.')[0];
                break;
        }
        inputCoinSave.value = null;
    }

    void InitUIEvent()
    {
        EventDelegate.Add(btnCharge.onClick, OnBtnChargeClick);
        EventDelegate.Add(btnConfirm.onClick, OnBtnConfirmClick);
    }

    public void OnBtnChargeClick()
    {
        // Switches from the safe box to the charge dialog, resetting the safe box's animation
        // before hiding it.
        SceneLogin.Instance.PlaySound(btn_2);
        SceneLogin.Instance.dlgSafeBox.GetComponent<DlgSafeBox>().ResetAnim();
        SceneLogin.Instance.dlgSafeBox.SetActive(false);
        SceneLogin.Instance.dlgCharge.SetActive(true);
    }

    public void OnBtnConfirmClick()
    {
        SceneLogin.Instance.PlaySound(btn_2);
        // Nothing is sent for an empty entry. Otherwise the connecting tip stays up until a save
        // event hides it or its own timeout fires.
        if (inputCoinSave.value.Length > 0)
        {
            int count = int.Parse(inputCoinSave.value);
            GameHall.Instance.SaveMoney(count);
            //设置连接中
            SceneLogin.Instance.tipConnect.SetActive(true);
            SceneLogin.Instance.tipConnect.GetComponent<TipConnect>().InitPanel("向保险箱存款中...");
        }
    }

    public void OnSaveCoinSuccess()
    {
        RefreshPanelShow();
        SceneLogin.Instance.tipConnect.SetActive(false);
        SceneLogin.Instance.tipMSG.SetActive(true);
        SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip("存款成功！", false);
    }

    public void OnSaveCoinFail(string str)
    {
        SceneLogin.Instance.tipConnect.SetActive(false);
        SceneLogin.Instance.tipMSG.SetActive(true);
        SceneLogin.Instance.tipMSG.GetComponent<TipMSG>().InitTip(str, true);
    }

    public void OnGetGameCoinSuccess(int coinCount)
    {
        RefreshPanelShow();
    }
}
