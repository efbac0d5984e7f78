/*
 * Shows three mutually exclusive popups under the MessageBox node of the sub panel: a floating
 * coin reward, a text message with a confirm callback, and an insufficient-balance dialog that can
 * open the charge dialog. Each show method hides the other two. It checks them for null first,
 * because their transforms are only looked up the first time their popup is used. Child lookups
 * and button listeners are cached after that first use. Closing a popup plays its scale tween in
 * reverse and deactivates the node 0.2 s later, so the shrink animation is visible.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class MessageBox : MonoBehaviour
{

    #region 提示奖金
    Transform message;
    UILabel messagelbl;
    TweenScale messageTS;
    bool isInit;

    System.Action confirmClick;

    Transform coin;
    Tweener coinTween;
    Tweener coinTweenColor;
    UISprite coinsp;
    UILabel coinlbl;
    /// <summary>
    /// 领奖
    /// </summary>
    public void CoinReward(int reward)
    {
        // Two star bursts play, left then right, staggered by 0.1 s and 0.25 s, each with its own
        // sound.
        Invoke("InitParticle_l", 0.1f);
        Invoke("InitParticle_r", 0.25f);

        if (message) message.gameObject.SetActive(false);
        if (lackCoin) lackCoin.gameObject.SetActive(false);


        coin = coin == null ? UIManager.SubPanel.Find("MessageBox/Coin") : coin;
        coinlbl = coinlbl == null ? coin.Find("value").GetComponent<UILabel>() : coinlbl;
        coinsp = coinsp == null ? coin.GetComponent<UISprite>() : coinsp;

        coinlbl.text = "x" + reward;
        coin.gameObject.SetActive(true);



        // Rewinding the previous tweens before resetting position and alpha lets a new reward
        // restart the animation, even while the last one is still running.
        if (coinTween != null) coinTween.Rewind();
        coin.localPosition = Vector3.zero;
        // The label rises 80 units over 1.3 s while its alpha fades from 1 to 0 over 1 s, so it is
        // already invisible before the rise ends and it is deactivated.
        coinTween = coin.DOLocalMoveY(80, 1.3f).SetEase(Ease.OutCubic)
                        .OnComplete(() => { coin.gameObject.SetActive(false); });

        if (coinTweenColor != null) coinTweenColor.Rewind();
        coinsp.alpha = 1;
        coinTweenColor = DOTween.To(() => coinsp.alpha, x => coinsp.alpha = x, 0, 1)
                                .SetEase(Ease.InCubic);


    }
    /// <summary>
    /// 提示函数
    /// </summary>
    /// <param name="str">提示语句</param>
    public void Messages(string str, System.Action click)
    {
        // Only the latest callback is kept, and it runs when the confirm button is pressed.
        confirmClick = click;

        // This must come before messageTS is used, because InitWarming is where it is found.
        InitWarming();
        messageTS.PlayForward();
        message.gameObject.SetActive(true);

        if (coin) coin.gameObject.SetActive(false);
        if (lackCoin) lackCoin.gameObject.SetActive(false);

        messagelbl.text = str;
    }
    #endregion


    #region 渲染光影
    void InitParticle_l()
    {
        // x is drawn between -3.5 and -0.5 and y between -3.5 and 3.5; InitParticle_r mirrors x to
        // the right side.
        Vector3 pos = new Vector3(UnityEngine.Random.Range(-3.5f, -0.5f), UnityEngine.Random.Range(3.5f, -3.5f), 0);
        Transform particle = PoolController.spawnPool.Spawn("Reward_stars", pos).transform;
        for (int i = 0; i < particle.childCount; i++)
        {
            particle.GetChild(i).gameObject.layer = 10;
        }
        AudioManager.Instance.RewardEffect();
    }
    void InitParticle_r()
    {
        Vector3 pos = new Vector3(UnityEngine.Random.Range(3.5f, 0.5f), UnityEngine.Random.Range(3.5f, -3.5f), 0);
        Transform particle = PoolController.spawnPool.Spawn("Reward_stars", pos).transform;
        for (int i = 0; i < particle.childCount; i++)
        {
            particle.GetChild(i).gameObject.layer = 10;
        }
        AudioManager.Instance.RewardEffect();
    }

    #endregion

    #region 初始化函数
    void InitWarming()
    {
        if (!isInit)
        {
            isInit = true;
            message = UIManager.SubPanel.Find("MessageBox/Message");
            messageTS = message.Find("Box").GetComponent<TweenScale>();
            messagelbl = message.Find("Box/value").GetComponent<UILabel>();
            UIButton confirmbtn = message.Find("Box/confirm").GetComponent<UIButton>();


            EventDelegate.Add(confirmbtn.onClick, OnconfirmBtnClick);
        }

    }
    void OnconfirmBtnClick()
    {
        messageTS.PlayReverse();
        // The callback runs right away, while the box is deactivated only after the 0.2 s shrink.
        Invoke("CloseMes", 0.2f);

        if (confirmClick != null) confirmClick();
    }
    void CloseMes()
    {
        message.gameObject.SetActive(false);
    }


    #endregion

    #region 余额不足
    Transform lackCoin;
    TweenScale lackTS;

    bool isInit_lc;

    public void LackCoin()
    {
        if (message) message.gameObject.SetActive(false);
        if (coin) coin.gameObject.SetActive(false);

        InitLackCoin();

        lackCoin.gameObject.SetActive(true);

        // The tween is looked up on the first LackCoin and reused afterward.
        if (lackTS == null)
        {
            lackTS = lackCoin.Find("bg").GetComponent<TweenScale>();
        }
        lackTS.PlayForward();
    }

    void InitLackCoin()
    {
        if (!isInit_lc)
        {
            isInit_lc = true;
            lackCoin = UIManager.SubPanel.Find("MessageBox/LackCoin");

            UIButton back = lackCoin.Find("bg/back").GetComponent<UIButton>();
            UIButton confirm = lackCoin.Find("bg/confirm").GetComponent<UIButton>();

            EventDelegate.Add(back.onClick, CloseLackCoin);
            EventDelegate.Add(confirm.onClick, OpenCharge);
        }

    }
    void CloseLackCoin()
    {
        // Back leaves the game panel as well as closing this dialog.
        UIManager.gamePanel.Quit();


        lackTS.PlayReverse();
        Invoke("HideLackCoin", 0.2f);
    }
    void HideLackCoin()
    {
        lackCoin.gameObject.SetActive(false);
    }

    void OpenCharge()
    {
        lackTS.PlayReverse();
        GameObject dlgCharge = UIManager.SubPanel.Find("dlgCharge").gameObject;
        dlgCharge.SetActive(true);
        Invoke("HideLackCoin", 0.2f);

        // When the charge dialog hides, it calls LackCoin again, which brings this dialog back.
        dlgCharge.transform.GetComponent<DlgCharge>().OnHide = LackCoin;
    }


    #endregion
}
