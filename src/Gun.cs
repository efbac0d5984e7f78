/*
 * Aims one seat's gun, limits how often it fires, spawns pooled bullets and picks the gun sprite
 * for the current level and player state. TouchShoot and AutoShoot get a target from the mouse or
 * the locked fish and pass it through the region check (TouchShootLimit) and the cooldown
 * (Atktimespan). Shoot then only turns the gun and calls SendUsreFire. Attack does the visible
 * firing: it rotates, plays the recoil and spawns the bullet. The isAtk cooldown flag, targetPos
 * and the resting position taken in Start are shared across these calls.
 */
using UnityEngine;
using DG.Tweening;

public class Gun: MonoBehaviour {
    /// <summary>
    /// Recoil distance along the gun's local Y. PlayAtkAnimat moves down by this amount and
    /// ResetPos moves back up by the same amount.
    /// </summary>
    private const float ACTIONRANGE = 0.15f;
    private const float ACTIONTIMES = 0.1f;
    /// <summary>
    /// Seconds that must pass after an accepted shot before Atktimespan accepts another one.
    /// </summary>
    private const float ATKCD = 0.3f;
    private Vector3 atkRot = new Vector3();
    private Transform bulletPos;
    private Vector3 targetDir;
    private float shootAngle = 0f;
    private Vector3 targetPos;
    private Vector3 gunRot;
    private Vector3 gunlocalPos;
    private bool isAtk = false;
    public ShootDir shootDir;

    private int mLv = 1;
    /// <summary>
    /// Setting the level swaps the sprite at once through ChangeSkin, so the gun must already sit
    /// under a Player.
    /// </summary>
    public int currentLv {
        get { return mLv;}
        set { mLv = value;ChangeSkin();}
    }
    private Player _player; 
    /// <summary>
    /// Looked up lazily on the parent, so the gun object must be a direct child of a Player object.
    /// </summary>
    private Player mPlayer {
        get { 
            if (!_player) {
                _player = transform.parent.GetComponent<Player>();
            }
            return _player;
        }
    }
    private SpriteRenderer _skin;
    private SpriteRenderer mSkin {
        get {
            if (!_skin) {
                _skin = transform.GetComponent<SpriteRenderer>();
            }
            return _skin;
        }
    }
    void Start() {
        // Stores the resting local position so the recoil can snap back to it exactly.
        gunlocalPos = transform.localPosition;
    }
    void Update() {

    }

    void PlayAtkAnimat() {
        // Snapping back and cancelling the pending ResetPos before moving keeps quick shots from
        // adding up. With two downward moves but only one pending upward move, the gun would stay
        // 0.15 low.
        transform.localPosition = gunlocalPos;
        CancelInvoke("ResetPos");
        transform.Translate(0f,-ACTIONRANGE,0f,Space.Self);
        Invoke("ResetPos",ACTIONTIMES);
    }

    void ResetPos() {
        transform.Translate(0,ACTIONRANGE,0,Space.Self);
    }

    public void RotateGun(float angle) {
        // Only z changes, so any x and y tilt on the gun is kept.
        atkRot = transform.localEulerAngles;
        atkRot.z = angle;
        transform.localEulerAngles = atkRot;
    }
    private Vector3 limitPos;
    
    private Texture2D skinTexture;
    private int gunIndex = 0;
    private string gunPath;
    /// <summary>
    /// PowerPlay uses cache slot mLv + 4 with gun2 textures, and other states use slot mLv with
    /// gun1 textures. For example, level 2 in PowerPlay gives gunIndex 6, array slot 5, path
    /// gun2_2. Each sprite is built once with a centred pivot and then reused by every gun through
    /// the shared gunSkins array.
    /// </summary>
    public void ChangeSkin(){
        if (mPlayer.mState == PlayerState.PowerPlay) {
            gunIndex = mLv + 4;
            gunPath = "FishGameRes/Textures/gun/gun2_" + mLv;
        } else {
            gunIndex = mLv;
            gunPath = "FishGameRes/Textures/gun/gun1_" + mLv;
        }
        if(FishGameController.playerController.gunSkins[gunIndex - 1] == null) {
            skinTexture = Resources.Load(gunPath) as Texture2D;
            FishGameController.playerController.gunSkins[gunIndex - 1] = Sprite.Create (skinTexture, new Rect (0, 0, skinTexture.width, skinTexture.height)
                , new Vector2 (0.5f, 0.5f));
        }
        mSkin.sprite = FishGameController.playerController.gunSkins[gunIndex - 1];
    }

    /// <summary>
    /// Unlike Shoot, this path spawns the bullet and plays the recoil.
    /// </summary>
    public void Attack(float angle) {
        RotateGun(angle);
        PlayAtkAnimat();
        ShootBullet();
    }

    private Transform bullet;

    public void ShootLockFish() {
        // Only the cooldown is checked here, and lockFish_c is read directly.
        if (!Atktimespan())return;
        Shoot(mPlayer.lockFish_c.transform.position);
    }

    public void TouchShoot() {
        if (Input.GetMouseButton(0)) {
            // The region check runs before the cooldown, so presses outside the allowed area don't
            // use up the 0.3 s window.
            if (!TouchShootLimit())return;
            if (!Atktimespan())return;
            if (!mPlayer.lockFish_c) {
                TouchDirection();
            }else {
                targetPos = mPlayer.lockFish_c.transform.position;
            }
            Shoot(targetPos);
        }
    }

    public void AutoShoot() {
        // With no lock and no press, targetPos keeps its last value, so automatic fire continues
        // toward the previous point.
        if (!mPlayer.lockFish_c) {
            if (Input.GetMouseButton(0)) {
                if (!TouchShootLimit())return;
                TouchDirection();
            }
        }else {
            targetPos = mPlayer.lockFish_c.transform.position;
        }
        if (Atktimespan()) {
            Shoot(targetPos);
        }
    }

    /// <summary>
    /// Up/Dowm seats measure the unsigned angle from world up (0 to 180), add 180 for Dowm, and
    /// negate it when the target is to the right. For example, an Up gun with dir (1,1) gives 45,
    /// then -45. Left/Right seats measure from world right, add 180 for Left, and negate it when
    /// the target is below. For example, a Right gun with dir (0,-1) gives -90.
    /// </summary>
    public float ShootAngle(Vector3 end) {
        Vector3 dir = end - transform.position;
        float angle = 0;
        if (shootDir == ShootDir.Up || shootDir == ShootDir.Dowm) {
            angle = Vector3.Angle(dir,Vector3.up);
            angle += (shootDir == ShootDir.Up ? 0 :180);
            angle = dir.x > 0 ? -angle : angle;
        }else {
            angle = Vector3.Angle(dir,Vector3.right);
            angle += (shootDir == ShootDir.Left? 180 : 0);
            angle = dir.y > 0 ? angle : -angle;
        }
        return angle;
    }

    public void AimedLockFish() {
        if (mPlayer.lockFish_c) {
            RotateGun(ShootAngle(mPlayer.lockFish_c.transform.position));
        }
    }

    void ShootBullet() {
        // The pool name depends on state. Default gives the seat-specific "bullet<chair+1>_<lv>",
        // so chair 2 at level 3 gives "bullet3_3". Other states give "bulletIon_<lv>".
        if (mPlayer.mState == PlayerState.Default) {
            bullet = PoolController.spawnPool.Spawn("bullet" + (mPlayer.chairID + 1) + "_" + mLv);
        }else {
            bullet = PoolController.spawnPool.Spawn("bulletIon_" + mLv);
        }
        bullet.name = ("bullet");
        if (!bulletPos) {
            // The muzzle child is found on first use and then cached.
            bulletPos = transform.Find("bulletPos");
        }
        bullet.position = bulletPos.position;
        // Copying the gun's world rotation makes the bullet face along the barrel.
        bullet.eulerAngles = transform.eulerAngles;
        Bullet bulletC = bullet.GetComponent<Bullet>();
        // Levels above 4 are folded back by 4 (6 becomes 2), so the bullet level stays within 1 to
        // 4.
        bulletC.lv = mLv > 4 ? mLv - 4 :mLv;
        bulletC.ID = mPlayer.bulletID;
        bulletC.mul = mPlayer.bulletMul;
        bulletC.player = mPlayer;
        bulletC.Shoot();
        AudioManager.Instance.Fire(mPlayer.mState);
    }

    void Shoot(Vector3 target) {
        // Only the gun's z rotation is set here, and no bullet is spawned.
        gunRot = transform.localEulerAngles;
        gunRot.z = ShootAngle(target);
        transform.localEulerAngles = gunRot;
        FishGameController.Instance.SendUsreFire();
    }

    /// <summary>
    /// Compares the mouse with the screen position of the seat's limit mark. Up requires a press
    /// above the mark. Dowm first takes the toolbar height in pixels off the mark and compares
    /// against the mirrored y. Left and Right compare x, with Left mirrored. Any other direction
    /// always passes.
    /// </summary>
    bool TouchShootLimit() {
        limitPos = Camera.main.WorldToScreenPoint(mPlayer.marks.limit);
        if (shootDir == ShootDir.Up) {
            return Input.mousePosition.y > limitPos.y;
        }
        if (shootDir == ShootDir.Dowm) {
            limitPos.y -= Camera.main.WorldToScreenPoint(new Vector3(0,PlayerController.uiToolsBarH,0)).y 
                - Camera.main.WorldToScreenPoint(Vector3.zero).y;
            return Input.mousePosition.y > Screen.height - limitPos.y;
        }
        if (shootDir == ShootDir.Left) {
            return Input.mousePosition.x > Screen.width - limitPos.x;
        }
        if (shootDir == ShootDir.Right) {
            return Input.mousePosition.x > limitPos.x;
        }
        return true;
    }

    /// <summary>
    /// The first call sets isAtk and schedules the reset after ATKCD. Any call within those 0.3 s
    /// returns false without delaying the reset.
    /// </summary>
    bool Atktimespan() {
        if (isAtk) return false;
        isAtk = true;
        Invoke("ReSetAtkCD",ATKCD);
        return true;
    }

    void ReSetAtkCD() {
        isAtk = false;
    }

    void TouchDirection() {
        // In RollBack the camera is turned 180 degrees, so the mouse point is mirrored through the
        // screen centre before it is converted to world space.
        if (FishGameController.playerController.GameView == FishGameView.RollBack) {
            targetPos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width - Input.mousePosition.x,Screen.height - Input.mousePosition.y));
        }else {
            targetPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        // Matching the gun's z keeps the aim vector in the 2D plane that ShootAngle measures in.
        targetPos.z = transform.position.z;
    }

}
