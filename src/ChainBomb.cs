using DG.Tweening;
using UnityEngine;

/// <summary>
/// A fish made of several child sprites, all of which flash on a hit and play a death animation.
/// </summary>
public class ChainBomb : Fish
{
    private SpriteRenderer[] renders;

    private SpriteAnimator[] animators;

    public override void PlayAtked()
    {
        if (renders == null || renders.Length == 0)
        {
            // The renderers are cached on first use; an empty result is fetched again on the next
            // hit.
            renders = transform.GetComponentsInChildren<SpriteRenderer>();
        }
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].color = AtkedColor;
        }
        Invoke("ReStoreState", 0.5f);
    }
    private void ReStoreState()
    {
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].color = Color.white;
        }
    }
    public override void Die(int chair, long score)
    {
        if (moveTweener != null)
        {
            moveTweener.Pause();
        }

        if (animators == null || animators.Length == 0)
        {
            animators = transform.GetComponentsInChildren<SpriteAnimator>();
        }
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].PlayDieAnimat();
            // The children recycle their parent, so the whole chain goes back to the pool as one
            // unit.
            animators[i].recycleModel = RecycleModel.Parent;
        }
        mBox.enabled = false;
        FishGameController.fishController.ReMoveFish(ID);

        lostlocked();
        DieEffect(chair, score);
    }
}
