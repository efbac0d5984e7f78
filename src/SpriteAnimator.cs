/*
 * Frames are driven by Unity Invoke timers rather than Update. Enabling the object restarts the
 * run loop, and PlayDieAnimat switches to the die loop. Each tick either shows the next sprite or,
 * in Rot mode, turns the object. The die loop ends after its last frame and returns this object or
 * its parent to the pool. ResRecycle stops every timer and restores the color, the sorting order
 * and the first sprite for the next spawn.
 */
using UnityEngine;

/// <summary>
/// Sprite animation of a fish, a bullet, a bullet net or a bomb ring: the run animation loops, the
/// die animation plays once and then recycles this object, or its parent, through the pool.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
    public AnimatKind animatKind = AnimatKind.Frame;
    public Sprite[] runFrames;
    public Sprite[] dieFrames;
    public float frameTime = 0.1f;
    //每帧转动角度
    public float rotAngle = 30f;
    public Color AtkedColor = new Color(1f, 0.4f, 0.4f);
    public RecycleModel recycleModel = RecycleModel.Self;
    /// <summary>
    /// Sorting order read in Awake and restored by ResRecycle, so a change made while the object is
    /// in use does not carry over to the next spawn.
    /// </summary>
    [HideInInspector]
    public int order;

    private SpriteRenderer mRender;
    private int frame;

    public SpriteRenderer Render
    {
        get
        {
            // Unity's == treats a destroyed renderer as null, so the renderer is looked up again
            // in that case.
            mRender = mRender == null ? GetComponent<SpriteRenderer>() : mRender;
            return mRender;
        }
    }

    void Awake()
    {
        if (Render)
        {
            order = Render.sortingOrder;
        }
    }

    void OnEnable()
    {
        PlayRunAnimat();
    }

    //受击闪烁
    public virtual void PlayAtked()
    {
        if (Render)
        {
            Render.color = AtkedColor;
        }
        Invoke("AtkedFinished", 0.5f);
    }

    void AtkedFinished()
    {
        if (Render)
        {
            Render.color = Color.white;
        }
    }

    public void PlayRunAnimat()
    {
        CancelInvoke("RunFrame");
        CancelInvoke("DieFrame");
        frame = 0;
        InvokeRepeating("RunFrame", 0, frameTime);
    }

    //死亡动画播完后回收
    public void PlayDieAnimat()
    {
        CancelInvoke("RunFrame");
        CancelInvoke("DieFrame");
        frame = 0;
        InvokeRepeating("DieFrame", 0, frameTime);
    }

    void RunFrame()
    {
        Step(runFrames);
    }

    void DieFrame()
    {
        // With four die frames, ticks 1 to 4 show frames 0 to 3 and tick 5 finishes; with no die
        // frames one empty tick runs first, so recycling comes one frameTime after the start.
        if (frame >= (dieFrames == null || dieFrames.Length == 0 ? 1 : dieFrames.Length))
        {
            CancelInvoke("DieFrame");
            DieFinished();
            return;
        }
        Step(dieFrames);
    }

    void Step(Sprite[] frames)
    {
        if (animatKind == AnimatKind.Rot)
        {
            transform.Rotate(0, 0, -rotAngle, Space.Self);
        }
        else if (frames != null && frames.Length > 0 && Render)
        {
            // The run loop wraps around: with six frames, the seventh tick shows frame 0 again.
            Render.sprite = frames[frame % frames.Length];
        }
        frame++;
    }

    //回收自己或父物体
    public void DieFinished()
    {
        CancelInvoke("DieFrame");
        PoolController.Despawn(recycleModel == RecycleModel.Self ? transform : transform.parent);
    }

    //重置以便再次使用
    public void ResRecycle()
    {
        CancelInvoke("RunFrame");
        CancelInvoke("DieFrame");
        CancelInvoke("AtkedFinished");
        frame = 0;
        recycleModel = RecycleModel.Self;
        if (Render)
        {
            Render.color = Color.white;
            Render.sortingOrder = order;
            if (runFrames != null && runFrames.Length > 0)
            {
                Render.sprite = runFrames[0];
            }
        }
    }
}
