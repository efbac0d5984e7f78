using DG.Tweening;
using UnityEngine;

/// <summary>
/// Only the child named "ring" flashes and animates, so the prefab must have that child.
/// </summary>
public class FullScrrenBomb : Fish
{
    private SpriteRenderer sRender;
    private SpriteAnimator animator;
    public override void PlayAtked()
    {
        if (sRender == null)
        {
            sRender = transform.Find("ring").GetComponent<SpriteRenderer>();
        }

        sRender.color = AtkedColor;
        Invoke("ReStoreState", 0.5f);
    }
    private void ReStoreState()
    {
        sRender.color = Color.white;
    }

    public override void Die(int chair, long score)
    {
        if (moveTweener != null)
        {
            moveTweener.Pause();
        }

        if (animator == null)
        {
            animator = transform.Find("ring").GetComponent<SpriteAnimator>();
        }
        animator.PlayDieAnimat();
        // The ring recycles its parent, which returns the whole bomb to the pool.
        animator.recycleModel = RecycleModel.Parent;
        mBox.enabled = false;
        FishGameController.fishController.ReMoveFish(ID);

        lostlocked();
        DieEffect(chair, score);
    }
}
