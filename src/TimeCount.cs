/*
 * Runs a countdown ring. InitTimeCount cancels any running countdown, resets the light and the
 * fill, and repeats StartTimeCount every _timeRate seconds. Each tick removes 0.05 from the
 * remaining time, updates the label and the fill, and hides the object once the time falls below
 * zero.
 */
using UnityEngine;

public class TimeCount : MonoBehaviour
{
    public UILabel lblTime;
    public UISprite sptRoll;
    public Transform sptLight;

    public AudioClip clip;
    private float totalTimeCount;
    private float timeCount;
    private Vector3 prePosition = new Vector3(0, 44, 0);
    private int timeIndex = 5;
    // Use this for initialization
    void Start()
    {
    }


    #region 功能
    //开始倒计时
    public void InitTimeCount(float _totalTime, float _timeRate)
    {
        ResetTimeCount();
        totalTimeCount = _totalTime;
        timeCount = _totalTime;
        lblTime.text = _totalTime.ToString();

        timeIndex = 5;
        InvokeRepeating("StartTimeCount", 0f, _timeRate);
    }
    //倒计时
    void StartTimeCount()
    {
        timeCount -= 0.05f;
        lblTime.text = string.Empty + (int)timeCount;
        sptRoll.fillAmount = timeCount / totalTimeCount;
        // Each tick turns the light by 360/total × 0.05 degrees clockwise around this object. For
        // a 10 s total that is 1.8°, a full turn after 200 ticks.
        sptLight.RotateAround(transform.position, transform.forward, -360 / totalTimeCount * 0.05f);
        if (timeCount < 0)
        {
            this.gameObject.SetActive(false);
        }
        // timeIndex starts at 5, so the clip plays as the count drops below 5, 4, 3, 2 and 1, at
        // most once per tick.
        if (timeCount < timeIndex)
        {
            timeIndex--;
            this.GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
    //重置计时器
    private void ResetTimeCount()
    {
        CancelInvoke();
        sptLight.localPosition = prePosition;
        sptRoll.fillAmount = 1;
    }
    #endregion
}
