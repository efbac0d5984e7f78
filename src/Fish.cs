using UnityEngine;
using DG.Tweening;
using System;

//鱼
public class Fish : SpriteAnimator
{
    /// <summary>
    /// The lost-lock listeners are cleared after they fire once, so every lock has to subscribe
    /// again.
    /// </summary>
    public event Action<Fish> OnLostEvent;
    public event Action<Fish> OnLockEvent;

    protected Collider2D box;
    protected Collider2D mBox
    {
        get
        {
            // The collider is looked up lazily and cached in box.
            box = box == null ? transform.GetComponent<Collider2D>() : box;
            return box;
        }
    }

    public int ID;
    public bool islocked;
    public FishKind kind;
    public long score;
    public int hitPlayer;

    private Vector3 rot;

    private Tweener mTweener;
    public Tweener moveTweener
    {
        get
        {
            return mTweener;
        }
        set
        {
            // Assigning a new tweener resets the sprite, the collider and the recycle mode, so a
            // pooled fish is clean on reuse.
            mTweener = value;
            Init();
        }
    }
    private Vector3 pos;
    public bool inScreen
    {
        get
        {
            pos = Camera.main.WorldToScreenPoint(transform.position);
            // This counts as on screen only when the fish is strictly inside the screen bounds and
            // active.
            return pos.x > 0 && pos.x < Screen.width && pos.y> 0 && pos.y < Screen.height && gameObject.activeSelf;
        }
    }

    //解锁
    protected void lostlocked()
    {
        // Returns early when the fish is not locked, so OnLostEvent fires at most once per lock.
        if (!islocked)
        {
            return;
        }

        islocked = false;
        if (OnLostEvent != null)
        {
            OnLostEvent(this);
            OnLostEvent = null;
        }
    }

    //锁定
    protected void Locked()
    {
        if (OnLockEvent != null)
        {
            OnLockEvent(this);
        }
        else
        {
            // A lock with no listener is dropped at once.
            lostlocked();
        }
    }

    static TweenCallback bq;
    protected void Init()
    {
        if (Render)
        {
            Render.sortingOrder = order;
            Render.color = Color.white;
        }
        mBox.enabled = true;
        recycleModel = RecycleModel.Self;
    }

    public void Move(Vector3[] path, float times)
    {
        Init();
        //根据鱼初始方向旋转
        if (path[0].x > 10.0f && path[path.Length-1].x < 10.0f)
        {
            transform.Rotate(0, 0, 180, Space.Self);
        }


        transform.position = path[0];



        // SetLookAt with Vector3.left as forward keeps the sprite's left side pointed along the
        // path.
        moveTweener = transform.DOPath(path, times, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(MoveFinished).SetLookAt(0.01f, Vector3.left).OnWaypointChange(PathPointChange);
    }

    private void PathPointChange(int index)
    {
        // At the first waypoint the y rotation that the look-at introduced is removed.
        if (index == 0)
        {
            rot = transform.localEulerAngles;
            rot.y = 0;
            transform.localEulerAngles = rot;
        }
    }

    public void Die()
    {
        Die(0, 0);
    }
    public virtual void Die(int chair, long score)
    {
        PlayDieAnimat();
		moveTweener.Pause();
        mBox.enabled = false;
        FishGameController.fishController.ReMoveFish(ID);

        lostlocked();
        DieEffect(chair, score);

        // A score of zero, as from Die(), shows no score popup and no coins.
        if (score != 0)
        {
            UIManager.gamePanel.ShowFishScore(transform.position, score);
            UIManager.gamePanel.ShowJetton(chair, (int)score);
        }
    }

    //增加全屏爆炸,暂停特效
    public void DieEffect(int chair, long score)
    {
        AudioManager.Instance.PlayDie(kind);

        // These branches depend on the enum order: kinds 18 to 21 trigger the full-screen bomb and
        // 25 and above the bonus effect. Kinds outside every branch return before the camera
        // shake.
        if (kind >= FishKind.FISHKIND_18 && kind <= FishKind.FISHKIND_21)
        {
            //全屏爆炸
            PoolController.spawnPool.Spawn("Effect_Bomb_Coin", transform.position);
            AudioManager.Instance.SuperBomb();
        }
        else if (kind >= FishKind.FISHKIND_25)
        {
            //bonus
            PoolController.spawnPool.Spawn("Effect_Bomb_Ice", transform.position);
        }
        else if (kind == FishKind.FISHKIND_23 || kind == FishKind.FISHKIND_24)
        {
            //定屏炸弹
            PoolController.spawnPool.Spawn("Effect_Bomb_Point", transform.position);
        }
        else if (kind == FishKind.FISHKIND_22)
        {
            //时间炸弹
            PoolController.spawnPool.Spawn("Effect_Pause", transform.position);
            //暂停鱼移动
            FishGameController.fishController.PauseMove();
        }
        else
        {
            return;
        }
        FishGameController.playerController.sceneCamera.DOShakePosition(1f, new Vector3(0.45f, 0.45f, 0), 20, 0f, false).OnComplete(() =>
        {
            PlayerController.ReSetSceneCamera();
        });

        //时间炸弹不显示Bingo
        if (kind != FishKind.FISHKIND_22 && score != 0)
        {
            UIManager.gamePanel.ShowBingo(chair, score);
        }
    }

    public virtual void MiscDieEffect()
    {
    }

    /// <summary>
    /// Called when the fish reaches the end of its path. It recycles the fish without any death
    /// effect or score.
    /// </summary>
    public void MoveFinished()
    {
        DieFinished();
        moveTweener.Pause();
        lostlocked();
        ResRecycle();
        FishGameController.fishController.ReMoveFish(ID);
    }

    public void PauseMove()
    {
        if (moveTweener == null)
        {
            return;
        }
        moveTweener.Pause();
    }
    //在指定的时间内暂停移动
    public void PauseMove(float delay, float duration)
    {
        // Both delays count from now, so the fish stays paused for duration minus delay.
        Invoke("PauseMove", delay);
        Invoke("MoveAgain", duration);
    }
    public void MoveAgain()
    {
        if (moveTweener == null)
        {
            return;
        }
        moveTweener.Play();
    }

    void Update()
    {
        if (!islocked)
        {
            return;
        }

        // The lock is re-sent every frame, and it drops once the fish leaves the screen.
        Locked();
        if (!inScreen)
        {
            lostlocked();
        }
    }
}
