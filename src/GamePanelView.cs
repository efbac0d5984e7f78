/*
 * Init has to run before any other method here, because it looks up the panel, the eight seat
 * entries, the coin label, the flags and the buttons that every other method uses. Each seat entry
 * is tied to the PlayerController.list entry that exists at that moment. The Update and Show
 * methods take a chair ID and pass the call to that seat's UserUIInfo, so a chair outside 0..7
 * throws. Flying coins and score labels are spawned from PoolController.uiSpawnPool and despawn
 * themselves when their tween completes. Quit either leaves at once or first asks the server to
 * settle, then leaves when the settlement for the local chair comes back.
 */
using UnityEngine;
using DG.Tweening;
using cyteLix.Net.protcol;

/// <summary>
/// 捕鱼游戏界面: the HUD under MainPanel/GamePanel. Each seat's score box, expend label and signs
/// go through its UserUIInfo (GamePanel/Seats/0..7 hold "score" and "expend"); UserInfo/name and
/// UserInfo/coin show the local player, PosFlag marks its seat until the first shot, and the
/// Buy, Quit, Lock, Auto and Menu buttons exchange score, settle and leave, switch the lock, fire
/// by themselves and open the menu. Flying coins and scores come from the "UIPool" pool.
/// </summary>
public class GamePanelView : MonoBehaviour
{
    /// <summary>
    /// Indexed by chair ID; Init fills entry i from GamePanel/Seats/i.
    /// </summary>
    private UserUIInfo[] users = new UserUIInfo[8];
    private Transform panel;
    private UILabel coinLabel;
    private GameObject posFlag;
    private GameObject lockOn;
    private GameObject autoOn;

    //初始化界面与按钮
    public void Init()
    {
        // Every later Find is relative to GamePanel; a missing child leaves null, and the next
        // call on it throws a NullReferenceException.
        panel = UIManager.MainPanel.Find("GamePanel");
        for (int i = 0; i < users.Length; i++)
        {
            Transform seat = panel.Find("Seats/" + i);
            users[i] = new UserUIInfo();
            // Takes the player that is at index i when Init runs, so PlayerController.list must
            // already hold eight entries.
            users[i].player = PlayerController.list[i];
            users[i].score = seat.Find("score").GetComponent<UISprite>();
            users[i].expend = seat.Find("expend").GetComponent<UILabel>();
        }
        coinLabel = panel.Find("UserInfo/coin").GetComponent<UILabel>();
        posFlag = panel.Find("PosFlag").gameObject;
        lockOn = panel.Find("Lock/on").gameObject;
        autoOn = panel.Find("Auto/on").gameObject;

        // The menu view is initialised here, before its Open is bound to the Menu button.
        UIManager.menuView.Init();
        EventDelegate.Add(panel.Find("Menu").GetComponent<UIButton>().onClick, UIManager.menuView.Open);
        EventDelegate.Add(panel.Find("Buy/Once").GetComponent<UIButton>().onClick, BuyOnce);
        EventDelegate.Add(panel.Find("Buy/All").GetComponent<UIButton>().onClick, BuyAll);
        EventDelegate.Add(panel.Find("Quit").GetComponent<UIButton>().onClick, Quit);
        EventDelegate.Add(panel.Find("Lock").GetComponent<UIButton>().onClick, SwitchLock);
        EventDelegate.Add(panel.Find("Auto").GetComponent<UIButton>().onClick, SwitchAuto);
    }

    void BuyOnce()
    {
        AudioManager.Instance.OnBtnClick();
        FishGameController.Instance.SendExChangeFishScore(BuyBulletKind.Once);
    }

    void BuyAll()
    {
        AudioManager.Instance.OnBtnClick();
        FishGameController.Instance.SendExChangeFishScore(BuyBulletKind.All);
    }

    void SwitchLock()
    {
        // The Lock/on sign is not changed here; ShowLockShoot and CloseLockShoot switch it.
        PlayerController.currentPlayer.SwitchLockFish();
    }

    //自动发炮开关
    void SwitchAuto()
    {
        AudioManager.Instance.OnBtnClick();
        Player player = PlayerController.currentPlayer;
        // Any state other than Auto becomes Auto, and Auto goes back to Normal; the sign below
        // then follows the new state.
        player.mShoot = player.mShoot == ShootState.Auto ? ShootState.Normal : ShootState.Auto;
        autoOn.SetActive(player.mShoot == ShootState.Auto);
    }

    public void CloseLoad()
    {
        UIManager.MainPanel.Find("Loading").gameObject.SetActive(false);
    }

    public void InitUserInfo(Player player)
    {
        panel.Find("UserInfo/name").GetComponent<UILabel>().text = UserInfo.userName;
        // Shows the same UserInfo balance that UpdateCoin later changes.
        coinLabel.text = UserInfo.userCoinFishGame.ToString();
        // marks.posFlag is a world position and is converted to NGUI space so the flag sits over
        // the local seat.
        posFlag.transform.position = UIManager.WorldToNGUIPos(player.marks.posFlag);
        posFlag.SetActive(true);
    }

    public void HidelPlayerFlag()
    {
        posFlag.SetActive(false);
    }

    public void UpdateScore(int chairID, long value)
    {
        users[chairID].score_value.text = value.ToString();
    }

    //金币换成鱼币为正，鱼币结算回金币为负
    public void UpdateCoin(long value)
    {
        // Exchanging 500 coins into fish score passes 500 and the balance drops by 500; settling
        // 500 back passes -500 and it rises by 500.
        UserInfo.userCoinFishGame -= value;
        coinLabel.text = UserInfo.userCoinFishGame.ToString();
    }

    public void UpdateExpend(int chairID, int mul)
    {
        users[chairID].expend.text = mul.ToString();
    }

    //金币从鱼飞向玩家
    public void DisplayCoin(int score, Vector3 from, Vector3 to)
    {
        Vector3 start = UIManager.WorldToNGUIPos(from);
        Vector3 end = UIManager.WorldToNGUIPos(to);
        int count = MathfAide.CoinCount(score);
        for (int i = 0; i < count; i++)
        {
            // Coin i starts 0.05 further right and leaves 0.05 s later than coin i-1: with three
            // coins the offsets are 0, 0.05 and 0.1 and the delays are 0.3, 0.35 and 0.4 s, so
            // they arrive one after another.
            Transform coin = PoolController.uiSpawnPool.Spawn("coin", start + new Vector3(i * 0.05f, 0, 0));
            // InCubic starts slowly and speeds up near the target; each coin goes back to the pool
            // when its own one-second move completes.
            coin.DOMove(end, 1f).SetDelay(0.3f + i * 0.05f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                PoolController.uiSpawnPool.Despawn(coin);
            });
        }
        // The gold sound plays once per call, however many coins fly.
        AudioManager.Instance.Gold();
    }

    public void ShowFishScore(Vector3 pos, long score)
    {
        Transform label = PoolController.uiSpawnPool.Spawn("score", UIManager.WorldToNGUIPos(pos));
        label.GetComponent<UILabel>().text = score.ToString();
        // The label rises 0.2 units in one second and is then despawned; its text is set again on
        // every spawn, so a reused label shows the new score.
        label.DOMove(label.position + Vector3.up * 0.2f, 1f).OnComplete(() =>
        {
            PoolController.uiSpawnPool.Despawn(label);
        });
    }

    public void ShowJetton(int chairID, int score)
    {
        users[chairID].ShowJetton(score);
    }

    public void ShowBingo(int chairID, long score)
    {
        users[chairID].ShowBingo(score);
        AudioManager.Instance.Bingo();
    }

    public void ShowDoubleSign(int chairID)
    {
        users[chairID].DoubleReward();
    }

    public void ShowPowerSign(int chairID)
    {
        users[chairID].ShowPowerSign();
    }

    public void HidePowerSign(int chairID)
    {
        users[chairID].HidePowerSign();
    }

    //锁定标志显示所锁鱼的种类
    public void UplockFlag(int chairID, Vector3 pos, FishKind kind)
    {
        // FishKind counts from 0 while the sprite names count from 1: kind 0 shows "lock_fish1"
        // and kind 4 shows "lock_fish5".
        users[chairID].ShowLockSign("lock_fish" + ((int)kind + 1));
    }

    public void HidelockFlag(int chairID)
    {
        users[chairID].HideLockSign();
    }

    public void CancelAllLock()
    {
        // Only the local player's lock is revoked, but the lock signs of all eight seats are
        // hidden.
        PlayerController.currentPlayer.RevokeLocked();
        PlayerController.currentPlayer.lockFish_c = null;
        for (int i = 0; i < users.Length; i++)
        {
            users[i].HideLockSign();
        }
    }

    public void ShowLockShoot()
    {
        lockOn.SetActive(true);
    }

    public void CloseLockShoot()
    {
        lockOn.SetActive(false);
    }

    //结算后离开，断线时直接离开
    public void Quit()
    {
        // With a broken connection or no local player there is nothing to settle, so it goes
        // straight back to the login scene.
        if (GameBase.Instance.isConnectError || PlayerController.currentPlayer == null)
        {
            SimplyQiut();
            return;
        }
        // Removing before adding keeps exactly one subscription even when Quit is clicked several
        // times, so a single settlement leaves only once.
        FishGameBaseAction.Instance.AccountResultAction -= QuitOnAccount;
        FishGameBaseAction.Instance.AccountResultAction += QuitOnAccount;
        FishGameController.Instance.SendFishScoreAccount(true);
    }

    void QuitOnAccount(MSG_GR_R_FishScoreAccount account)
    {
        // The action can arrive for any chair; only the local player's settlement makes it leave.
        if (account.chairID == PlayerController.currentPlayer.chairID)
        {
            SimplyQiut();
        }
    }

    public void SimplyQiut()
    {
        // The game connection is broken before SceneLogin loads.
        GameBase.Instance.BreakConnect();
        Application.LoadLevel("SceneLogin");
    }
}
