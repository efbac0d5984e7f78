/*
 * Plays the attached TweenAlpha forward when enabled and rewinds it when disabled.
 */
using UnityEngine;

public class BgShade : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<TweenAlpha>().PlayForward();
    }
    void OnDisable()
    {
        GetComponent<TweenAlpha>().ResetToBeginning();
    }
}
