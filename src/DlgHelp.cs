/*
 * Help panel that scales in on enable and scales out when Return is pressed. When the tween
 * finishes with the y scale under 0.1, the reverse has ended and the panel deactivates; disabling
 * rewinds the tween for the next open.
 */
using UnityEngine;

public class DlgHelp : MonoBehaviour {

    public UIButton btnReturn;

    void Start() {
        EventDelegate.Add(btnReturn.onClick, OnBtnReturnClick);

        EventDelegate.Add(GetComponent<TweenScale>().onFinished, OnAnimFinish);
    }

    void OnEnable() {
        PlayAnim();
    }

    void OnDisable() {
        ResetAnim();
    }

    public void OnBtnReturnClick() {
        ReverseAnim();
    }

    public void OnAnimFinish() {
        if (transform.localScale.y < 0.1f) {
            gameObject.SetActive(false);
        }
    }

    public void PlayAnim() {
        GetComponent<TweenScale>().PlayForward();
    }

    public void ReverseAnim() {
        GetComponent<TweenScale>().PlayReverse();
    }

    public void ResetAnim() {
        GetComponent<TweenScale>().ResetToBeginning();
    }
}
