using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

//子弹
public class Bullet : SpriteAnimator
{
    public float Speed;

    private Vector3 tempValue;

    private Rigidbody2D mBody;

    private Fish hitFish;

	public int lv;

    public int ID;

    public int mul;

    public BulletKind kind;

    private int netIndex;

    [HideInInspector]
    public Player player;

    private Fish lockfish;

    private int lockID;

    /// <summary>
    /// Picks the lock target for the owning side; if it is locked, a coroutine steers the bullet
    /// toward that fish every frame.
    /// </summary>
    public void Shoot() {
        lockfish = player == PlayerController.currentPlayer ? player.lockFish_c : player.lockFish_s;

        if (mBody == null)
        {
            mBody = transform.GetComponent<Rigidbody2D>();
        }

        // Config speed is scaled by 15 and applied as one force impulse, so the body must have no
        // drag for the speed to hold.
        Speed = FishGameController.gameConfig.bullet_speed[(int)kind] * 15;
        mBody.AddForce(transform.up * Speed, ForceMode2D.Force);

        //判断子弹轨迹
        if (lockfish)
        {
            StartCoroutine("AdjustLockAng");
        }
    }

    protected void Start()
    {
        PlayRunAnimat();
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "fish")
        {
            // While a lock is active the bullet passes through every fish except the locked one.
            if (lockfish && lockfish.islocked && other.transform != lockfish.transform)
            {
                return;
            }

            //显示子弹网
            netIndex = lv == 1 ? 2 : lv;
            var net = PoolController.spawnPool.Spawn("net" + netIndex);
            net.position = transform.position;
            net.GetComponent<SpriteAnimator>().PlayDieAnimat();

            //回收子弹
            PoolController.spawnPool.Despawn(transform);

            hitFish = other.GetComponent<Fish>();
            // Only the local player's hits flash the fish; the server message is sent for every
            // player.
            if (player == PlayerController.currentPlayer)
            {
                hitFish.PlayAtked();
            }


            AudioManager.Instance.Casting(player.mState);
            FishGameController.Instance.SendHitFish(player, hitFish.ID, kind, ID, mul);
        }

        if (other.tag == "well")
        {
            tempValue = transform.eulerAngles;
            // Flipping x or y by 180 mirrors the up vector across that wall's axis, which reflects
            // the flight direction.
            if (other.name == "top" || other.name == "bottom")
            {
                tempValue.x += 180;
            }
            else if (other.name == "left" || other.name == "right")
            {
                tempValue.y += 180;
            }
            transform.eulerAngles = tempValue;
            // Sleep clears the current velocity so the new force does not stack on the old one.
            mBody.Sleep();
            mBody.AddForce(transform.up * Speed, ForceMode2D.Force);
        }
    }

    IEnumerator AdjustLockAng()
    {
        Vector3 rot = transform.eulerAngles;
        Vector3 dir = Vector3.one;
        float angle = 0;
        while (lockfish.islocked)
        {
            dir = lockfish.transform.position - transform.position;
            rot = transform.eulerAngles;
            angle = Vector3.Angle(dir.normalized, Vector3.up);
            // Vector3.Angle is unsigned, so the sign is set from the x side: a target to the right
            // needs a negative z turn.
            angle = dir.x > 0 ? -angle : angle;
            rot.z = angle;
            transform.eulerAngles = rot;
            mBody.Sleep();
            mBody.AddForce(transform.up * Speed, ForceMode2D.Force);
            // Runs once per frame until the fish loses its lock; the bullet then keeps its last
            // heading.
            yield return 0;
        }
    }
}
