/*
 * Plays a one-shot result animation. Enabling the object starts its own TweenAlpha plus any extra
 * alpha and scale tweens. The end of its own alpha tween deactivates the object, and OnDisable
 * then resets every tween so the next enable plays from the start.
 */
using UnityEngine;

public class ResultEffect : MonoBehaviour
{
    public TweenAlpha[] alphas;
    public TweenScale[] scales;
    // Use this for initialization
    void Start()
    {
        // Only the object's own TweenAlpha ends the effect; the tweens in alphas and scales do not
        // affect when it hides.
        EventDelegate.Add(this.GetComponent<TweenAlpha>().onFinished, OnAnimFinish);
    }

    // Update is called once per frame
    void Update()
    {
    }


    void OnEnable()
    {
        PlayAnim();
    }
    void OnDisable()
    {
        ResetAnim();
    }

    //动画结束回调
    void OnAnimFinish()
    {
        this.gameObject.SetActive(false);
    }

    //播放动画
    void PlayAnim()
    {
        GetComponent<TweenAlpha>().PlayForward();
        if (alphas.Length > 0)
        {
            for (int i = 0; i < alphas.Length; i++)
            {
                alphas[i].PlayForward();
            }
        }
        if (scales.Length > 0)
        {
            for (int i = 0; i < scales.Length; i++)
            {
                scales[i].PlayForward();
            }
        }
    }

    void ResetAnim()
    {
        GetComponent<TweenAlpha>().ResetToBeginning();
        if (alphas.Length > 0)
        {
            for (int i = 0; i < alphas.Length; i++)
            {
                alphas[i].ResetToBeginning();
            }
        }
        if (scales.Length > 0)
        {
            for (int i = 0; i < scales.Length; i++)
            {
                scales[i].ResetToBeginning();
            }
        }
    }
}
