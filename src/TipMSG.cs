/*
 * Message tip: InitTip sets the text and shows the warning sprite only when flag is true, and the
 * confirm button hides the tip with a click sound.
 */
using UnityEngine;

public class TipMSG : MonoBehaviour 
{
    public UILabel lblTips;
    public UIButton btnConfirm;
    public GameObject sptWarm;
    public AudioClip btn_2;

    void Start()
    {
        EventDelegate.Add(btnConfirm.onClick, OnBtnCancelClick);
    }

    void OnEnable()
    {
        this.GetComponent<TweenScale>().PlayForward();
    }

    void OnDisable()
    {
        // Resetting the tween on hide makes the next show scale in from the start again.
        this.GetComponent<TweenScale>().ResetToBeginning();
    }

    public void InitTip(string str, bool flag)
    {
        lblTips.text = str;
        if (flag)
        {
            sptWarm.SetActive(true);
        }
        else
        {
            sptWarm.SetActive(false);
        }
    }

    public void OnBtnCancelClick()
    {
        this.gameObject.SetActive(false);
        SceneLogin.Instance.PlaySound(btn_2);
    }
}
