/*
 * Holds one seat's state: bullet kind and level, multiplier, chair, aim angle, score, power state
 * and fish locks. The server lock is lockFish_s and the local one is lockFish_c. A server fire
 * message enters through the userFire setter, which fans out to property setters that retarget the
 * gun and the lock. Remote players update from those values, while the local player is mostly
 * driven by Shoot and lockFish_c. Locks work through Fish events: OnLockEvent redraws the line and
 * turns the gun, and OnLostEvent cleans up. Init must run first, because several setters use mGun.
 */
using cyteLix.Net.protcol;
using cyteLix;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Player : MonoBehaviour {

    /// <summary>
    /// Finds named children under the seat's "marks" child on first access, caches each Transform,
    /// and returns its current world position.
    /// </summary>
    public class Marks {
        Transform root;
        public Marks(Transform tran) {
            root = tran.Find("marks");
        }
        Transform _increase;
        public Vector3 increase {
            get { 
                _increase = _increase == null ? root.Find("increase") : _increase;
                return _increase.position ; }
        }
        Transform _decrease;
        public Vector3 decrease {
            get { 
                _decrease = _decrease == null ? root.Find("decrease") : _decrease;
               return _decrease.position ; }
        }
        Transform _expend;
        public Vector3 expend {
            get { 
                _expend = _expend == null ? root.Find("expend") : _expend;
                return _expend.position ; }
        }
        Transform _limit;
        public Vector3 limit {
            get { 
                _limit = _limit == null ? root.Find("limit") : _limit;
                return _limit.position ; }
        }
        Transform _score;
        public Vector3 score {
            get { 
                _score = _score == null ? root.Find("score") : _score;
                return _score.position ; }
        }
        Transform _locked;
        public Vector3 locked {
            get { 
                _locked = _locked == null ? root.Find("sgin_lock") : _locked;
                return _locked.position ; }
        }
        Transform _power;
        public Vector3 power {
            get { 
                _power = _power == null ? root.Find("sgin_power") : _power;
                return _power.position ; }
        }
        Transform _bingo;
        public Vector3 bingo {
            get { 
                _bingo = _bingo == null ? root.Find("bingo") : _bingo;
                return _bingo.position ; }
        }
        Transform _posFlag;
        //位置标示
        public Vector2 posFlag {
            get { 
                _posFlag = _posFlag ? _posFlag : root.Find("posFlag");
               return  (Vector2)_posFlag.position; }
        }
    }

    private const float POWERMODETIMES = 8F;
    private BulletKind mBulletKind_s;   //server bulletkind
    private BulletKind mBulletKind;
    private int mBulletID;
    private int mChairID;
    private float mAtkAngle;
    private int mBulletMul;
    private int _lockFishID;    //最新锁定鱼 服务器
    private Fish _lockFish_s;   //服务器确定 锁定鱼
    private Fish _lockFish_c;   //客户端手动确认锁定鱼
    public Marks marks;
    public LineRenderer lock_line;
    private int mRandNum;
    public bool isRobot;
    private long mFishScore;

    private PlayerState state = PlayerState.Default;
    private ShootState shoot = ShootState.Normal;
    public int lickedIndex = 0;
    public Fish robot_last_lock = null;

    public List<Fish> lockedFishlist = new List<Fish>();

    private Gun mGun;

    /// <summary>
    /// Order matters here. randNum is set before lockfishID because robot locking reads it. The
    /// multiplier is only taken for other seats, so the local player's chosen multiplier isn't
    /// overwritten.
    /// </summary>
    public MSG_GR_R_UserFire userFire{
        set {
            bulletKind_s = value.bulletKind;
            bulletID = value.bulletID;
            chairID = value.chairID;
            radian = value.radian;
            if (this != PlayerController.currentPlayer) {
                bulletMul = value.bullet_mul;
            }
            randNum = value.iRand;
            lockfishID = value.lockFishID;
        }
    }
    //bullet etc.. data
    public BulletKind bulletKind_s {
        get {
            return mBulletKind_s;
        }
        set {
            // For the local seat only the server copy is stored, so its gun level isn't changed by
            // its own echoed shots.
            if (PlayerController.currentPlayer != this) {
                bulletKind = value;
            }
            mBulletKind_s = value;
        }
    }

    public BulletKind bulletKind {
        get { return mBulletKind;} 
        set {
            mBulletKind = value;
            // Kinds above Normal_4 map to level (int)kind - 3 and the rest to (int)kind + 1.
            // Setting the level immediately reskins the gun.
            if (value > BulletKind.Normal_4) {
                mGun.currentLv = (int)value - 3;
            }else {
                mGun.currentLv = (int)value + 1;
            }
        }
    }

    public int bulletID {
        get { return mBulletID;} 
        set { mBulletID = value;}
    }

    public int chairID {
        get { return mChairID;} 
        set { mChairID = value;}
    }

    public float radian {
        // Read from the gun's current z rotation rather than from mAtkAngle, so it reports where
        // the gun actually points.
        get {return AngToRad();}
        set { RadToAng(value);}
    }

     public int bulletMul {
        // The stored value is raw, but reads are always clamped to the game config's min and max
        // bullet.
        get { return Mathf.Clamp(mBulletMul,FishGameController.gameConfig.minBullet,FishGameController.gameConfig.maxBullet);}
        set { mBulletMul = value; } 
    }

    public int lockfishID {
        get { return _lockFishID; }
        set {
            // The local seat's lock is controlled only through lockFish_c, so server lock ids are
            // ignored for it.
            if (this == PlayerController.currentPlayer) {
                return;
            }
            // An id of 0 unhooks the old server fish's events, hides the line and lock flag, and
            // clears lockFish_s.
            if (value == 0) {   //if fishid is null revoke locked
                RevokeLocked(lockFish_s);
                _lockFishID = value;
                HideLockline();
                lock_line.gameObject.SetActive(false);
                UIManager.gamePanel.HidelockFlag(chairID);
                lockFish_s = null;
            }else {
                // Robots ignore the id and choose their own fish inside AddLockFish.
                AddLockFish(ref _lockFish_s,value);
                _lockFishID = value;
            }
        }
    }

    public Fish lockFish_s {
        get { return _lockFish_s; }
        set { _lockFish_s = value;
        }
    }

    public Fish lockFish_c {
        get { return _lockFish_c;}
        set { 
            // Null unhooks the previous fish and closes the lock UI. Re-assigning the same fish
            // unhooks and then rehooks it, leaving a single subscription.
            if (value == null) {
                RevokeLocked(_lockFish_c);
                _lockFish_c = value;
                HideLockline();
                UIManager.gamePanel.CloseLockShoot();
                return;
            }
            AddLockFish(value,_lockFish_c);
            _lockFish_c = value;
            UIManager.gamePanel.ShowLockShoot();
        }
    }

    public int randNum {
        get { return mRandNum; }
        set { mRandNum = value; }
    }

    public long fishScore {
        get { return mFishScore;} 
        set { mFishScore = value;
            UIManager.gamePanel.UpdateScore(chairID,value);
        }
    }

    public ShootDir shootDir {
        get { return mGun.shootDir;}
        set { mGun.shootDir = value;}
    }
    //state base
    public PlayerState mState {
        get { return state; }
        set {
            // Only a change into Default or into PowerPlay does anything. Repeating the current
            // state or setting any other state is ignored, so the sign and skin only update on
            // real transitions.
            if (state != PlayerState.Default && value == PlayerState.Default) {
                state = value;
                UIManager.gamePanel.HidePowerSign(chairID);
                mGun.ChangeSkin();
            }else if (state != PlayerState.PowerPlay && value == PlayerState.PowerPlay) {
                state = value;
                UIManager.gamePanel.ShowPowerSign(chairID);
                mGun.ChangeSkin();
            }
        }
    }

    public ShootState mShoot {
        get { return shoot; }
        set { shoot = value;}
    }
    //base Func start

    public void Init(ShootDir dir) {
        // Sets up the gun, marks and lock line references that bulletKind, shootDir, radian and
        // the lock code depend on.
        mGun = transform.Find("gun").GetComponent<Gun>();
        mGun.shootDir = dir;
        marks = new Marks(transform);
        lock_line = transform.Find("lock_line").GetComponent<LineRenderer>();
    }

    /// <summary>
    /// Picks the kind from the amount shot: below 100 gives Normal_1, 100 to 999 gives Normal_2,
    /// 1000 to 4999 gives Normal_3, and 5000 or more gives Normal_4. For example, 999 gives
    /// Normal_2.
    /// </summary>
    public void InitBullet(int bullet) {
        //根据发射金额生成对应子弹
        BulletKind kind = BulletKind.Unknow;
        if (bullet < 100) {
            kind = BulletKind.Normal_1;
        }else if (bullet < 1000) {
            kind = BulletKind.Normal_2;
        }else if (bullet < 5000) {
            kind = BulletKind.Normal_3;
        }else {
            kind = BulletKind.Normal_4;
        }
        bulletKind = kind;
    }

    public void Attack() {
        // The local seat aims at its client lock. Remote seats and robots aim at the server lock
        // when one exists. Otherwise mAtkAngle keeps the value last set through radian.
        if (this == PlayerController.currentPlayer && lockFish_c) {  //客户端锁定的鱼
            mAtkAngle = mGun.ShootAngle(lockFish_c.transform.position);
        }else if (this != PlayerController.currentPlayer || isRobot) {      //服务器锁定的鱼
            if (lockfishID != 0 && lockFish_s) {
                mAtkAngle = mGun.ShootAngle(lockFish_s.transform.position);
            }
        }
        mGun.Attack(mAtkAngle);
    }

    public void Shoot() {
        // Input is ignored while any UI is displayed or a scene switch is in progress.
        if (UIManager.instance.disPlay > 0 || FishGameController.Instance.switchScene) {
            return;
        }
        if (mShoot == ShootState.Normal) {
            mGun.TouchShoot();
        }else if (mShoot == ShootState.Auto) {
            mGun.AutoShoot();
        }
    }

    void RadToAng(float rad) {
        // Multiplying by 57.29578 turns radians into degrees, and each case then maps that into
        // the seat's gun z angle. For example, an Up seat with pi/2 gives -90, and a Right seat
        // with 0 gives 90.
        mAtkAngle = rad * 57.29578f;
        switch (mGun.shootDir) {
            case ShootDir.Dowm :
                mAtkAngle = -mAtkAngle - 180;
                break;
            case ShootDir.Up :
                mAtkAngle = -mAtkAngle;
                break;
            case ShootDir.Left :
                mAtkAngle = -mAtkAngle - 90;
                break;
            case ShootDir.Right:
                mAtkAngle = -mAtkAngle + 90;
                break;
        }
    }

    /// <summary>
    /// Reverses RadToAng and normalises into the seat's range. For example, an Up seat with z = 315
    /// gives -315, then +360 to 45, then +360 again to 405, which lies within 270 to 450.
    /// </summary>
    float AngToRad() {
        float angle = mGun.transform.localEulerAngles.z; 
        switch (mGun.shootDir) {
            case ShootDir.Dowm :
                angle = -angle - 180;
                angle = NormalizeAngle(angle,90,270);
                break;
            case ShootDir.Up :
                angle = -angle;
                angle = NormalizeAngle(angle,270,450);
                break;
            case ShootDir.Left :
                angle = -angle - 90;
                angle = NormalizeAngle(angle,180,360);
                break;
            case ShootDir.Right:
                angle = -angle + 90;
                angle = NormalizeAngle(angle,0,180);
                break;
        }
        angle *= Mathf.Deg2Rad;
        return angle;
    }

    /// <summary>
    /// Shifts by whole turns until the angle lies within min to max.
    /// </summary>
    float NormalizeAngle(float ang,float min,float max) {
        while (ang < min) {
            ang += 360;
        }
        while (ang > max) {
            ang -= 360;
        }
        return ang;
    }

    /// <summary>
    /// Called through the fish's OnLockEvent. It draws a two-point line from the seat to the fish
    /// and sets the texture's x scale to their distance, so the texture repeats along the line
    /// instead of stretching. It also moves the UI lock flag and turns the gun toward the fish.
    /// </summary>
    void UpdateLine(Fish fish) {
        if (fish == null) {
            return;
        }
        if (!lock_line.gameObject.activeSelf) {
            lock_line.gameObject.SetActive(true);
        }
        lock_line.SetVertexCount(2);
        lock_line.SetPosition(0,transform.position);
        lock_line.SetPosition(1,fish.transform.position);
        lock_line.material.SetTextureScale("_MainTex",new Vector2(Vector3.Distance( transform.position,fish.transform.position),1));
        UIManager.gamePanel.UplockFlag(chairID,fish.transform.position,fish.kind);
        mGun.RotateGun(mGun.ShootAngle(fish.transform.position));
    }

    public void CancelLockState() {
    }

    public void HideLockline() {
        if (lock_line.gameObject.activeSelf) {
            lock_line.gameObject.SetActive(false);
            UIManager.gamePanel.HidelockFlag(chairID);
        }
    }
    
    public void RevokeLocked() {
        RevokeLocked(lockFish_c);
    }

    /// <summary>
    /// Removes all four handlers that either AddLockFish overload can attach. A null or destroyed
    /// fish is skipped.
    /// </summary>
    void RevokeLocked(Fish last ) {
        if (last) {
            last.OnLockEvent -= UpdateLine;
            last.OnLostEvent -= LostLocked;
            last.OnLostEvent -= SwitckLock;
            last.OnLostEvent -= EmptyLockFish;
        }
    }

     /// <summary>
     /// Server-lock path. A robot only picks a new fish when randNum exceeds 96 or its last pick is
     /// gone or off screen; otherwise _fish stays null and the current lock is kept. The new fish
     /// is subscribed before the old one is unsubscribed, and then the caller's reference is
     /// replaced.
     /// </summary>
     public void AddLockFish( ref Fish fish,int id) {
        Fish _fish = null;
        if (isRobot) {
            if (randNum > 96 || !robot_last_lock || !robot_last_lock.inScreen) {
                _fish = FishGameController.fishController.GetLockFish(this,ref robot_last_lock);
                robot_last_lock = _fish;
            }
        }else {
            _fish = FishGameController.fishController.GetFish(id);
        }
        if (!_fish) {
            return;
        }
        _fish.islocked = true;
        _fish.OnLockEvent += UpdateLine;
        _fish.OnLostEvent += LostLocked;
        _fish.OnLostEvent += EmptyLockFish;
        if (fish) {
            fish.OnLockEvent -= UpdateLine;
            fish.OnLostEvent -= LostLocked;
            fish.OnLostEvent -= EmptyLockFish;
        }
        
        fish = _fish;
    }

     /// <summary>
     /// Client-lock path. It also subscribes SwitckLock so a lost fish is replaced automatically,
     /// and it plays the lock sound.
     /// </summary>
     public void AddLockFish( Fish fish,Fish last) {
        RevokeLocked(last);
        fish.islocked = true;
        fish.OnLockEvent += UpdateLine;
        fish.OnLostEvent += LostLocked;
        fish.OnLostEvent += SwitckLock;
        AudioManager.Instance.Locked();
    }

    /// <summary>
    /// Only the line updates are detached here. The lost handlers stay attached until RevokeLocked.
    /// </summary>
    void LostLocked(Fish fish) {
        fish.OnLockEvent -= UpdateLine;
    }

    void SwitckLock(Fish fish) {
        lockFish_c = FishGameController.fishController.GetLockFish(this);
    }

    /// <summary>
    /// Clears the server fish and the line but leaves _lockFishID as it was.
    /// </summary>
    void EmptyLockFish(Fish fish) {
        lockFish_s = null;
        HideLockline();
    }

    /// <summary>
    /// Starts one past lickedIndex, wrapping to 0 at the end, and scans forward to the end of the
    /// list. Entries that are off screen, or not of a higher kind than the current lock, are
    /// removed as they are passed. For example, with [A,B,C] and index 0, B is checked first; if B
    /// fails it is removed and C moves into index 1. If nothing qualifies, the current lock is kept
    /// only while it is on screen.
    /// </summary>
    Fish SwitchLockFish(Fish locked) {
        if (lockedFishlist.Count == 0) {
            return FishGameController.fishController.GetLockFish(this);
        }
        lickedIndex = lickedIndex + 1 >= lockedFishlist.Count ? 0 : lickedIndex + 1;
        while (lickedIndex < lockedFishlist.Count) {
            if (lockedFishlist[lickedIndex].inScreen) {
                if (!locked || lockedFishlist[lickedIndex].kind > locked.kind) {
                    lockedFishlist[lickedIndex].islocked = true;
                    return lockedFishlist[lickedIndex];
                }
            }
            lockedFishlist.RemoveAt( lickedIndex);
        }
        return  locked && locked.inScreen? locked : null;
    }

    public void SwitchLockFish() {
        lockFish_c = SwitchLockFish(lockFish_c);
    }
}
