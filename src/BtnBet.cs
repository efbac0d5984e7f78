/*
 * Bet button that shows its stake on a child label. When clicked, it places that stake with the
 * selected game's singleton and then notifies the parent panel.
 */
using UnityEngine;

public class BtnBet : MonoBehaviour
{
    private long betCount;

	void Start ()
    {
        EventDelegate.Add(this.GetComponent<UIButton>().onClick, OnBtnClick);
	}
	
	public void InitBtnBet(long _betCount)
    {
        betCount = _betCount;
        this.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = betCount.ToString();
    }

    /// <summary> 点击事件. </summary>
    public void OnBtnClick()
    {
        // Only NiuNiu2 and NiuNiu4 act, and the parent must carry the matching panel component;
        // NiuNiuTongBi and any other value do nothing.
        switch (UserInfo.gameSelected)
        {
            case Game.NiuNiu2:
                GameNiuNiu2.Instance.Bet(betCount);
                transform.parent.gameObject.GetComponent<PnlGameNiuNiu2>().OnBtnBetClick();
                break;
            case Game.NiuNiu4:
                GameNiuNiu4.Instance.Bet(betCount);
                transform.parent.gameObject.GetComponent<PnlGameNiuNiu4>().OnBtnBetClick();
                break;
            case Game.NiuNiuTongBi:
                break;
        }
    }
}
