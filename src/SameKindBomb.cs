/*
 * Tints every child sprite when hit and restores white after half a second; on death it pauses
 * movement, plays its own and the ring child's death animations, then leaves the controller and
 * plays the death effect.
 */
using UnityEngine;
using DG.Tweening;

public class SameKindBomb : Fish {
    private SpriteRenderer[] renders;
    private SpriteAnimator animator;
    public override void PlayAtked() {
        // Renderers are cached on the first hit, and ReStoreState reuses that cache.
        if (renders == null || renders.Length == 0) {
            renders = transform.GetComponentsInChildren<SpriteRenderer>();
        }
        for (int i = 0; i < renders.Length; i++) {
            renders[i].color = AtkedColor;
        }
        Invoke("ReStoreState", 0.5f);
    }

    private void ReStoreState() {
        for (int i = 0; i < renders.Length; i++) {
            renders[i].color = Color.white;
        }
    }

    public override void Die(int chair, long score) {
        if (moveTweener != null) {
            moveTweener.Pause();
        }
        PlayDieAnimat();
        if (!animator) {
            // The ring's animator is found once and reused on later calls.
            animator = transform.Find("ring").GetComponent<SpriteAnimator>();
        }
        animator.PlayDieAnimat();

        animator.recycleModel = RecycleModel.Parent;

        mBox.enabled = false;
        FishGameController.fishController.ReMoveFish(ID);
        lostlocked();
        DieEffect(chair, score);

    }
}
