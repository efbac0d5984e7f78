/*
 * Builds the per-seat player UI around a score sprite: a lock marker and a power marker, a bingo
 * popup with a temporary double tag, and a row of four chip widgets. Marker and popup objects are
 * cloned lazily from UIManager.Widgets templates and parented beside the score sprite. Their
 * positions are converted from world to NGUI coordinates, with the coordinates mirrored in the
 * RollBack view. The four Jetton components are reused in turn: ShowJetton fills a free one, and
 * when all four are shown or the slot-0 chip expires, the list is rotated so that list order stays
 * equal to slot order.
 */
using UnityEngine;
using System.Collections.Generic;
using cyteLix.Net.protcol;
using DG.Tweening;
using System;

public class UserUIInfo
{
    public Player player;

    public UISprite score;              // 分数
    UILabel mScore_value;
    public UILabel expend;              // 炮弹
    public Vector3 scorelocAng
    {
        set { score.transform.localEulerAngles = value; score_value.transform.localEulerAngles = value; }
    }
    public UILabel score_value
    {
        get
        {
            // The label is found under the score sprite on first access and then cached.
            mScore_value = mScore_value == null ? score.transform.Find("value").GetComponent<UILabel>() : mScore_value;
            return mScore_value;
        }
    }
    public ShootDir direction;             // 开火方向

    #region 标志资源
    private UISprite lockSign;            // 锁定标志
    Vector3[] lockPath;
    Tweener lockTween;

    private UISprite powerSign;           // 窟窿大炮标志
    Vector3[] powerPath;
    Tweener powerTween;

    private UI2DSprite Bingo;              // bingo
    UILabel BingoValue;
    TweenAlpha BingoTA;

    GameObject rewardSign;

    /// <summary>
    /// 显示锁定标志
    /// </summary>
    public void ShowLockSign(string lockName)
    {
        if (lockSign == null)
        {
            InsSign(ref lockSign, "lockSign", player.marks.locked);
        }
        // 初始化路径
        if (lockPath == null || lockPath.Length == 0)
        {
            // The path has seven points: six from the circle plus a copy of the first, so the
            // looping path closes.
            lockPath = new Vector3[7];
            BulidPath(ref lockPath, lockSign.transform, true);
            AdjustPath(lockPath, lockSign.transform);
        }

        //防止非法重设锁定标记
        if (lockSign.gameObject.activeSelf && lockSign.spriteName == lockName) return;
        //防止非法开启新标记锁定动画
        else if (!lockSign.gameObject.activeSelf) lockSign.gameObject.SetActive(true);
        else if (lockSign.gameObject.activeSelf && lockTween != null)
        {
            lockSign.spriteName = lockName;
            return;
        }

        lockSign.spriteName = lockName;
        // The looping tween is created once, at 1.5 s per lap with infinite loops, and restarted
        // on later shows.
        if (lockTween == null)
            lockTween = lockSign.transform.DOPath(lockPath, 1.5f, PathType.CatmullRom).SetLoops(-1).SetEase(Ease.Linear);
        else
            lockTween.Restart();
    }
    /// <summary>
    /// 隐藏锁定标志
    /// </summary>
    public void HideLockSign()
    {
        if (lockSign == null) return;

        lockSign.gameObject.SetActive(false);
        // Pausing keeps the tween alive for the Restart in ShowLockSign.
        lockTween.Pause();
    }

    /// <summary>
    /// 显示窟窿大炮
    /// </summary>
    public void ShowPowerSign()
    {
        if (powerSign == null)
        {
            InsSign(ref powerSign, "powerSign", player.marks.power);
        }
        // 初始化路径
        if (powerPath == null || powerPath.Length == 0)
        {
            powerPath = new Vector3[7];
            BulidPath(ref powerPath, powerSign.transform, true);
            AdjustPath(powerPath, powerSign.transform);
        }

        //防止非法开启新标记鞭炮动画
        if (!powerSign.gameObject.activeSelf) powerSign.gameObject.SetActive(true);
        else if (powerSign.gameObject.activeSelf && powerTween != null) return;


        // The sign is snapped to the path start before its loop restarts.
        powerSign.transform.position = powerPath[0];
        if (powerTween == null)
            powerTween = powerSign.transform.DOPath(powerPath, 1.5f, PathType.CatmullRom).SetLoops(-1).SetEase(Ease.Linear);
        else
            powerTween.Restart();
    }
    /// <summary>
    /// 隐藏窟窿大炮
    /// </summary>
    public void HidePowerSign()
    {
        if (powerSign == null) return;

        powerSign.gameObject.SetActive(false);
        powerTween.Restart();
    }
    /// <summary>
    /// 显示一个小资料显示框，里面有bonus
    /// </summary>
    public void ShowBingo(long value)
    {
        if (Bingo == null)
        {
            InsSign(ref Bingo, "bingo", player.marks.bingo);

            // The RollBack view flips the mark position through the origin and shifts y by
            // uiToolsBarH before the NGUI conversion, as AdjustPath does for paths.
            Vector3 pos = player.marks.bingo;
            pos.x *= FishGameController.playerController.GameView == FishGameView.RollBack ? -1 : 1;
            pos.y *= FishGameController.playerController.GameView == FishGameView.RollBack ? -1 : 1;
            pos.y += (FishGameController.playerController.GameView == FishGameView.RollBack ? PlayerController.uiToolsBarH : 0);
            pos = UIManager.WorldToNGUIPos(pos);
            Bingo.transform.position = pos;
        }
        if (BingoValue == null)
        {
            BingoValue = Bingo.transform.Find("value").GetComponent<UILabel>();
        }
        if (!Bingo.gameObject.activeSelf)
        {
            Bingo.gameObject.SetActive(true);
        }
        BingoValue.text = value.ToString();
        BingoTA = BingoTA == null ? Bingo.transform.GetComponent<TweenAlpha>() : BingoTA;
        // Rewinding to the start before playing forward lets each new value replay the whole fade.
        BingoTA.ResetToBeginning();
        BingoTA.PlayForward();


    }
    public void HideBingo()
    {
        if (Bingo == null) return;

        Bingo.gameObject.SetActive(false);
    }
    /// <summary>
    /// 双倍奖励
    /// </summary>
    public void DoubleReward()
    {
        if (Bingo != null)
        {
            rewardSign = Bingo.transform.Find("double").gameObject;
            rewardSign.SetActive(true);
            // The double tag stays for one run of the bingo fade, then HidelDouble hides it.
            DOVirtual.DelayedCall(
            BingoTA.duration,
                          HidelDouble);

        }

    }
    private void HidelDouble() { rewardSign.SetActive(false); }
    #endregion
    // 插入标识
    private void InsSign(ref UISprite sign, string name, Vector3 signPos)
    {
        GameObject o = UnityEngine.Object.Instantiate(UIManager.Widgets.Find(name)).gameObject;
        sign = o.GetComponent<UISprite>();
        InsSing(sign.transform, name, signPos);
    }
    private void InsSign(ref UI2DSprite sign, string name, Vector3 signPos)
    {
        GameObject o = UnityEngine.Object.Instantiate(UIManager.Widgets.Find(name)).gameObject;
        sign = o.GetComponent<UI2DSprite>();
        InsSing(sign.transform, name, signPos);
    }
    private void InsSing(Transform sign, string name, Vector3 signPos)
    {
        sign.transform.parent = score.transform.parent; ; // 设置父节点
        sign.transform.localScale = Vector3.one; // 设置缩放
        sign.transform.name = name + "_" + player.chairID;
        // This world-space position is provisional: AdjustPath or ShowBingo then moves the sign to
        // its converted position.
        sign.transform.position = signPos;
    }

    // 构建路径
    private void BulidPath(ref Vector3[] path, Transform sign, bool clockwise)
    {
        // MathfAide.BuildCircle fills the first Length-1 points around the sign's current position
        // with radius argument 0.06, and the last point then copies the first to close the loop.
        MathfAide.BuildCircle(sign.transform.position, 0.06f, ref path, path.Length - 1, true);
        path[path.Length - 1] = path[0];
    }
    // 调节路径
    private void AdjustPath(Vector3[] path, Transform sign)
    {
        Vector3 euler = sign.eulerAngles;
        // Seat rotation: chairs 0-2 get z 180 in Default and 0 in RollBack, chair 3 gets 90/-90,
        // chair 7 gets -90/90, and chairs 4-6 get 0/180. Other chairs keep their current angle.
        if (player.chairID == 0 || player.chairID == 1 || player.chairID == 2)
        {
            euler.z = FishGameController.playerController.GameView == FishGameView.Default ? 180.0f : 0;
        }
        else if (player.chairID == 3)
        {
            euler.z = FishGameController.playerController.GameView == FishGameView.Default ? 90.0f : -90;
        }
        else if (player.chairID == 7)
        {
            euler.z = FishGameController.playerController.GameView == FishGameView.Default ? -90.0f : 90;
        }
        else if (player.chairID == 4 || player.chairID == 5 || player.chairID == 6)
        {
            euler.z = FishGameController.playerController.GameView == FishGameView.Default ? 0 : 180;
        }
        for (int i = 0; i < path.Length; i++)
        {
            // For example, in RollBack a point (1, 2) becomes (-1, -2 + uiToolsBarH) before
            // conversion to NGUI coordinates.
            path[i].x *= FishGameController.playerController.GameView == FishGameView.RollBack ? -1 : 1;
            path[i].y *= FishGameController.playerController.GameView == FishGameView.RollBack ? -1 : 1;
            path[i].y += (FishGameController.playerController.GameView == FishGameView.RollBack ? PlayerController.uiToolsBarH : 0);
            path[i] = UIManager.WorldToNGUIPos(path[i]);
        }
        sign.eulerAngles = euler;
        sign.position = path[0];
    }

    #region 筹码
    /// <summary>
    /// Slot x positions: slot 0 is rightmost at 142, and each next slot is 34 units further left.
    /// </summary>
    int[] jetton_pos_x = { 142, 108, 74, 40 };
    List<Jetton> jettons = new List<Jetton>();
    public void ShowJetton(int score)
    {
        if (jettons.Count == 0)
        {
            // The first call binds children jetton_1 to jetton_4 to slots 0-3, and each chip's
            // expiry calls AdjustJettonPos.
            for (int i = 0; i < 4; i++)
            {
                jettons.Add(this.score.transform.Find("jetton_" + (i + 1)).GetComponent<Jetton>());
                jettons[i].Apply();
                jettons[i].SetLocalPosX(jetton_pos_x[i]);
                jettons[i].OnHide = AdjustJettonPos;
                jettons[i].SetIndex(i);
            }
        }

        Jetton jetton = FreeJetton();
        // With no free chip, the last one is overwritten.
        if (jetton == null) jetton = jettons[jettons.Count - 1];

        jetton.SetActive(true);
        jetton.SetValue(score);

        // Once all four chips are shown, the slot-0 chip is dropped at once rather than waiting
        // for its timer, which leaves three visible.
        if (JettonUsedCount() > 3)
        {
            AdjustJetton();
        }
    }
    void AdjustJetton()
    {
        jettons[0].SetActive(false);
        if (jettons.Count == 1) return;

        jettons[jettons.Count - 1].SetActive(true);
        AdjustJettonPos();
    }
    void AdjustJettonPos()
    {
        // The last chip is snapped to x 40 so that it slides from there into slot 2.
        jettons[jettons.Count - 1].SetLocalPosX(jetton_pos_x[jettons.Count - 1]);

        int index = 0;
        for (int i = 0; i < jettons.Count; i++)
        {
            // The slot-0 chip goes to slot 3 and every other chip moves up one slot. For example,
            // the chip at 108 slides to 142 and, if active, starts its 2 s expiry.
            if (i == 0) index = jettons.Count - 1;
            else index = i - 1;

            jettons[i].MoveLocalX(jetton_pos_x[index]);
            jettons[i].SetIndex(index);
        }

        Jetton jetton = jettons[0];
        // Rotating the list keeps list position equal to slot index for the next call.
        jettons.RemoveAt(0);
        jettons.Add(jetton);
    }
    int JettonUsedCount()
    {
        int jetton_count = 0;
        for (int i = 0; i < jettons.Count; i++)
        {
            if (jettons[i].gameObject.activeSelf) jetton_count++;
        }
        return jetton_count;
    }
    Jetton FreeJetton()
    {
        for (int i = 0; i < jettons.Count; i++)
        {
            if (!jettons[i].gameObject.activeSelf) return jettons[i];
        }
        return null;
    }
    #endregion
}
