/*
 * Shows a signed coin amount on a label that scales and fades in whenever it is enabled and
 * rewinds both tweens when it is disabled.
 */
using UnityEngine;

public class CoinResult : MonoBehaviour {

    private void OnEnable()
    {
        GetComponent<TweenScale>().PlayForward();
        GetComponent<TweenAlpha>().PlayForward();
    }

    private void OnDisable()
    {
        GetComponent<TweenAlpha>().ResetToBeginning();
        GetComponent<TweenScale>().ResetToBeginning();
    }

    //金币结果
    public void Init(long result)
    {
        int coinCount = Mathf.Abs((int)result);
        // Zero takes the else branch and shows "-0". {0:n} adds group separators and two decimals,
        // and Split drops the decimals, so 1234567 gives "+1,234,567" where '.' is the decimal
        // mark.
        if (result > 0)
        {
            GetComponent<UILabel>().text = "+" + string.Format("{0:n}", coinCount).Split('.')[0];
        }
        else
        {
            GetComponent<UILabel>().text = "-" + string.Format("{0:n}", coinCount).Split('.')[0];
        }
    }
}
