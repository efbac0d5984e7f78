// Stand-in for NGUI (the asset-store UI kit): widgets that hold their values, buttons whose onClick
// list runs through EventDelegate, and tweens that run over frames and then fire onFinished.
// Nothing is drawn. NGUIHost.Click is the host's side: it clicks a widget as a touch would.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// EventDelegate keeps each callback once and runs a copy of the list, so a callback may change the
/// list while it runs. A tween's factor moves by deltaTime/duration each frame: with duration 0.5
/// and frames of 0.2 s it reads 0.4, 0.8, then 1.2, which is clamped to 1, sampled, and ends the
/// tween; a zero duration ends on the first frame.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
            if (d.callback == callback) return d;
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.callback();
    }
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100, height = 100;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public Color gradientTop = Color.white, gradientBottom = Color.white;
}

public class UIButton : MonoBehaviour
{
    [NonSerialized] public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite, pressedSprite, hoverSprite, disabledSprite;
    [SerializeField] bool mIsEnabled = true;
    /// <summary>
    /// This stub keeps its own flag for isEnabled, whereas NGUI's reads and toggles the object's
    /// collider.
    /// </summary>
    public bool isEnabled { get { return enabled && mIsEnabled; } set { mIsEnabled = value; } }
}

public class UIInput : MonoBehaviour
{
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mValue = string.Empty;

    // Setting a new text runs onChange, as typing does.
    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = string.Empty;
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIWidget
{
    public float value;
}

public class UIScrollView : MonoBehaviour
{
    // Nothing is scrolled off its place without a renderer.
    public void ResetPosition() { }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();
    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    [NonSerialized] public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class TypewriterEffect : MonoBehaviour
{
    // The label's whole text stands at once: there is no frame to reveal it letter by letter on.
    public void ResetToBeginning() { }
}

public abstract class UITweener : MonoBehaviour
{
    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float duration = 1f, delay;
    [NonSerialized] float factor, direction = 1;
    [NonSerialized] bool begun;
    [NonSerialized] float startTime;

    void Update()
    {
        if (!begun)
        {
            begun = true;
            startTime = Time.time + delay;
        }
        if (Time.time < startTime) return;
        factor += direction * (duration > 0 ? Time.deltaTime / duration : 1000f);
        // Every tween here stops after one pass, whereas NGUI's can also loop or ping-pong by its
        // style.
        if (factor > 1 || factor < 0)
        {
            factor = Mathf.Clamp(factor, 0, 1);
            Sample(factor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else Sample(factor);
    }

    public void PlayForward() { Play(1); }
    public void PlayReverse() { Play(-1); }

    void Play(float dir)
    {
        direction = dir;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        begun = false;
        factor = direction < 0 ? 1 : 0;
        Sample(factor);
    }

    protected abstract void Sample(float f);
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    protected override void Sample(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = from + (to - from) * f;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

/// <summary>The host's side of NGUI.</summary>
public static class NGUIHost
{
    /// <summary>Clicks the object as a touch would: its enabled button's onClick, then its listener.</summary>
    public static void Click(GameObject go)
    {
        if (!go.activeInHierarchy) return;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && button.isEnabled) EventDelegate.Execute(button.onClick);
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener != null && listener.onClick != null) listener.onClick(go);
    }
}
