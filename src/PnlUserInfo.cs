/*
 * Shows one player's photo, name and coin count. It toggles a hosted-state flag with a scale
 * tween, and its charge button, if assigned, opens the NiuNiu2 charge dialog.
 */
using UnityEngine;

public class PnlUserInfo : MonoBehaviour
{
    public UISprite sptUserPhoto;
    public UILabel lblPlayerName;
    public UILabel lblCoinCount;
    public UIButton btnCharge;
    public GameObject flagHog;

    void Start()
    {
        if (btnCharge != null)
        {
            EventDelegate.Add(btnCharge.onClick, OnBtnChargeClick);
        }
    }
    void OnDisable()
    {
        // Hiding the panel clears the hosted flag and resets its tween, so the flag stays off when
        // the panel is enabled again until refreshed.
        RefreshIsHog(false);
    }

    //刷新玩家托管状态
    public void RefreshIsHog(bool isHog)
    {
        if (isHog)
        {
            flagHog.SetActive(true);
            flagHog.GetComponent<TweenScale>().PlayForward();
        }
        else
        {
            flagHog.SetActive(false);
            flagHog.GetComponent<TweenScale>().ResetToBeginning();
        }
    }

    //刷新玩家信息
    public void RefreshUserInfo(string photoName, string playerName, long coinCount)
    {
        sptUserPhoto.spriteName = photoName;
        lblPlayerName.text = playerName;
        // The n format adds group separators and two decimals, and the split drops the fraction.
        // With '.' as the decimal separator, 1234567 becomes 1,234,567.00 and then 1,234,567.
        lblCoinCount.text = string.Format("{0:n}", coinCount).Split('.')[0];
    }
    #region 点击事件
    //充值
    public void OnBtnChargeClick()
    {
        SceneNiuNiu2.Instance.dlgCharge.SetActive(true);
    }
    #endregion
}
