/*
 * Implements one chip stack widget. Apply caches the sprites and label that every other method
 * uses, so it must run first. SetValue shows an amount and tweens the stack height to match it.
 * The position methods place the chip on its row or slide it along the row. SetIndex keeps a
 * 2-second expiry timer for the chip in slot 0, which hands control to the owner's OnHide
 * callback.
 */
using UnityEngine;
using DG.Tweening;

public class Jetton : MonoBehaviour
{
    public int id;
    public System.Action OnHide;

    UISprite root;
    UISprite bg;
    UILabel value;
    float bottom;

    /// <summary>
    /// 初始化筹码
    /// </summary>
    public void Apply()
    {
        root = transform.GetComponent<UISprite>();
        bg = transform.Find("bg").GetComponent<UISprite>();
        value = transform.Find("bg/value").GetComponent<UILabel>();
        // The stack's y position is the height of the sibling widget named bottom, and
        // SetLocalPosX uses it.
        bottom = root.transform.parent.Find("bottom").GetComponent<UIWidget>().height;

        // In the RollBack view, a chip turned about 180 degrees gets its label scaled by -1 on x
        // and y, so the number reads upright.
        if (FishGameController.playerController.GameView == FishGameView.RollBack
            && transform.eulerAngles.z >= 179f && transform.eulerAngles.z <= 181f)
            value.transform.localScale = new Vector3(-1f, -1f, 1f);
        else
            value.transform.localScale = Vector3.one;
    }
    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
        // Re-running SetIndex arms the expiry when a slot-0 chip is shown and cancels it when the
        // chip is hidden.
        SetIndex(id);
    }
    public void SetLocalPosX(int x)
    {
        root.transform.localPosition = new Vector3(x, bottom, 0);
    }
    /// <summary>
    /// 设置筹码数值并播放堆叠动画
    /// </summary>
    public void SetValue(int value)
    {
        this.value.text = value.ToString();
        // The label background stays hidden while the stack grows, and then sits on top of the
        // stack.
        bg.gameObject.SetActive(false);
        bg.width = this.value.width;

        // The stack grows one 14-unit layer per 10000, with at least 1 and at most 32 layers. For
        // example, 55000 gives 5 layers, a 70-high stack grown over 0.15 s, while 500000 caps at
        // 32 layers, 448 high, over 0.96 s.
        int count = Mathf.Clamp(value / 10000, 1, 32);
        root.height = 14;
        DOTween.To(() => root.height, x => root.height = x, count * 14, count * 0.03f)
               .SetEase(Ease.Linear)
               .OnComplete(() =>
               {
                   bg.gameObject.SetActive(true);
                   bg.transform.localPosition = new Vector3(0, count * 14, 0);
               });
    }
    public void MoveLocalX(int x)
    {
        root.transform.DOLocalMoveX(x, 0.3f).SetEase(Ease.Linear);
    }
    public void SetIndex(int index)
    {
        id = index;
        // Only the chip in slot 0 expires, 2 s after it last becomes active there. Any call
        // cancels the pending hide first.
        CancelInvoke("HideJetton");
        if (index == 0 && gameObject.activeSelf)
            Invoke("HideJetton", 2f);
    }
    void HideJetton()
    {
        if (OnHide != null)
        {
            // OnHide runs while the chip is still active, so the owner can reorder slots before it
            // disappears.
            OnHide();
            gameObject.SetActive(false);
        }
    }
}
