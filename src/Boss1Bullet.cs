/*
 * Runs a projectile that a Boss1 fires at the player's car. It moves in one of two ways: lane mode
 * parents it to the player car and steps its local z toward the car each physics tick, and fixed
 * mode lerps it in world space toward a target point. When it hits the player, the Bullet type
 * turns around and flies back to damage the boss, while the bomb types are either knocked away
 * during a sprint or damage the car and recycle. dynamicReset or fixedRreset starts a flight,
 * FixedUpdate drives it, and recycleSelf hands the instance back to the boss through recycleItem.
 */
using UnityEngine;

public class Boss1Bullet : Item
{
    public enum BulletType // your custom enumeration
    {
        None,//普通的
        Bullet,
        BombSmall,
        BombBig
    };

    /// <summary>
    /// 子弹类型
    /// </summary>
    public BulletType bulletType = BulletType.Bullet;

    /// <summary>
    /// 速度,最小值
    /// </summary>
    public float minSpeedToCar = 30f;

    /// <summary>
    /// 速度,最大值
    /// </summary>
    public float maxSpeedToCar = 50f;

    /// <summary>
    /// 伤害
    /// </summary>
    public int damage = 1;

    /// <summary>
    /// 速度,最小值
    /// </summary>
    public float minSpeedToBoss = 30f;

    /// <summary>
    /// 速度,最大值
    /// </summary>
    public float maxSpeedToBoss = 50f;

    /// <summary>
    /// Owner set by both reset methods. It is the return-flight target, takes the damage and
    /// receives the recycled instance; it is cleared on recycle so a second recycleSelf does not
    /// hand the bullet back twice.
    /// </summary>
    private Boss1 boss;

    /// <summary>
    /// Distance per physics tick, not per second, because reset and OnCollisionEnter multiply a
    /// random speed by fixedDeltaTime: 40 × 0.02 = 0.8 units each tick.
    /// </summary>
    private float speedZ = 1f;

    /// <summary>
    /// True selects a world-space lerp toward targetPos; false selects lane stepping in the player
    /// car's local space.
    /// </summary>
    private bool fixedMove;

    private Vector3 targetPos = Global.VECTOR_ZERO;
    private Transform arrow;
    /// <summary>
    /// Starts disabled so FixedUpdate does not run on an idle pooled instance until reset turns it
    /// on; originScale is cached here so every reuse can restore it.
    /// </summary>
    void Awake()
    {
        enabled = false;
        isDynamic = true;
        trans = transform;
        rigid = rigidbody;
        originScale = trans.localScale;
        arrow = trans.Find("Arrow");
    }

    void FixedUpdate()
    {
        // Freezes all motion and timers while paused or once the run has failed or been completed.
        if (UIGameForm.IsGamePause || PlayerCar.failed || PlayerCar.completed) return;

        if (hittedCar)
        {
            if (bulletType == BulletType.Bullet)//子弹被击中后回飞到Boss1
            {
                // delayTime is not zeroed on the hit and keeps the time already spent flying out,
                // so the 5 s limit covers the whole flight, not just the return.
                delayTime += Time.fixedDeltaTime;
                if (delayTime > 5f)
                {
                    recycleSelf();
                }
                else
                {
                    moveToBoss();
                }
            }
            else//普通炸弹被击中后爆炸
            {
                delayTime += Time.fixedDeltaTime;
                // A positive crashTime means the bomb was knocked off during a sprint. It counts
                // down, moves through checkCrashMove, and recycles once under 0.01 s.
                if (crashTime > 0)
                {
                    crashTime -= Time.fixedDeltaTime;
                    if (crashTime < 0.01f)
                    {
                        recycleSelf();
                    }
                    else
                    {
                        checkCrashMove();
                    }
                }
                else
                {
                    // A bomb that hit the car without being knocked away keeps its old motion and
                    // is recycled 3 s into its life.
                    if (delayTime > 3f) recycleSelf();//超时强制自我回收
                    else if (fixedMove)
                    {
                        // Each tick covers 10% of the remaining gap, so it eases in without quite
                        // arriving: 10 units away becomes 9, then 8.1.
                        trans.position = Vector3.Lerp(trans.position, targetPos, 0.1f);
                    }
                    else
                    {
                        moveToPlayer();
                    }
                }
            }
        }
        else if (!ufoAttacking)
        {
            if (fixedMove)
            {
                trans.position = Vector3.Lerp(trans.position, targetPos, 0.1f);
            }
            else
            {
                moveToPlayer();
            }
            // delayTime only advances on the outbound leg here; it later gates boss hits (0.7 s)
            // and the timeouts.
            checkRotate();
            delayTime += Time.fixedDeltaTime;
        }

        // These checks run only while lossLife is negative, the same condition that lets bombs
        // damage the car and be shot down below.
        if (!coinBagChanged && lossLife < 0) checkCoinBagChange();

        if (!planeCalled && lossLife < 0) checkCallPlane();
        if (lossLife < 0)
            checkUFOAttack();
    }

    void OnCollisionEnter(Collision colInfo)
    {
        // Dispatch uses the collider's object name; Player and Cycle are tested before the boss
        // check, so those names always win.
        string name = colInfo.transform.name;
        if (name.Equals("Player"))//与玩家碰撞
        {
            if (bulletType == BulletType.Bullet)//子弹
            {
                hittedCar = true;
                // A new return speed is rolled from the ToBoss range, again as distance per tick.
                speedZ = Random.Range(minSpeedToBoss, maxSpeedToBoss) * Time.fixedDeltaTime;
                if (null != arrow)
                {
                    arrow.gameObject.SetActive(false);
                }

                // When the boss is down to one blood, the player car is told before the bullet
                // flies back for the final hit.
                if (null != boss && boss.getBlood() == 1)
                {
                    PlayerCar.instance.bossLastBloodReadyDie();
                }
            }
            else if (lossLife < 0)//炸弹
            {
                hittedCar = true;
                // While sprinting, the bomb is knocked away and detached from the car so it stops
                // following it.
                if (PlayerCar.sprintState)//冲刺中
                {
                    checkCrashDir();
                    trans.parent = null;
                }
                else
                {
                    // If hide or flash state is active, nothing happens here. The bomb stays
                    // marked as hit and later times out in FixedUpdate.
                    if (!PlayerCar.hideState && !PlayerCar.flashState)//非隐身及闪避状态,雷达卡影响
                    {
                        recycleSelf();
                        PlayerCar.instance.flashCar(lossLife);
                    }
                }
            }
        }
        else if (name.Equals("Cycle"))//碰到场景回收边界
        {
            recycleSelf();
        }
        else if (bulletType == BulletType.Bullet && delayTime > 0.7f && null != boss && colInfo.transform == boss.trans)//是子弹，并且已飞出一段时间（非出膛），撞到boss
        {
            // The 0.7 s guard stops a bullet that has just been fired from hitting the boss that
            // launched it.
            boss.hurt(damage);
            recycleSelf();
        }
        else if (name.Equals("TankBullet"))
        {
            // Tank bullets destroy a bomb or bullet only when lossLife is negative; both
            // projectiles recycle together.
            if (lossLife < 0)
            {
                Bullet bullet = colInfo.transform.GetComponent<Bullet>();
                if (null != bullet)
                {
                    bullet.recycleSelf(true);
                    recycleSelf();
                }
            }
        }
        else if (name.Equals("PlaneBullet"))//与战机子弹碰撞
        {
            if (lossLife < 0)
            {
                Bullet bullet = colInfo.transform.GetComponent<Bullet>();
                if (null != bullet)
                {
                    // A plane bullet destroys this one only if this transform or movedObj is its
                    // target, so a stray plane bullet passes through.
                    if (bullet.isTarget(trans) || bullet.isTarget(movedObj))//判定是否为自动攻击目标
                    {
                        bullet.recycleSelf(true);
                        recycleSelf();
                        return;
                    }
                }
            }
        }
    }

    public override void reset()
    {
        base.reset();
        trans.localScale = originScale;
        // Speed is rolled again on every reuse.
        speedZ = Random.Range(minSpeedToCar, maxSpeedToCar) * Time.fixedDeltaTime;
        if (null != rigid)
        {
            // Velocities are cleared only on a non-kinematic body, where physics would otherwise
            // carry leftover motion into the next flight.
            if (!rigid.isKinematic)
            {
                rigid.velocity = Global.VECTOR_ZERO;
                rigid.angularVelocity = Global.VECTOR_ZERO;
            }
        }
        if (null != arrow)
        {
            arrow.gameObject.SetActive(true);

        }

        // Enabled last, so FixedUpdate runs only after all the state has been reset.
        enabled = true;
    }

    /// <summary>
    /// 动态设置
    /// </summary>
    /// <param name="roadIdx"></param>
    /// <param name="boss"></param>
    public void dynamicReset(int roadIdx, Boss1 boss)
    {
        reset();
        fixedMove = false;
        this.boss = boss;
        // Parenting to the player car makes local coordinates move with the car. For example,
        // roadIdx 2 with roadWidth 3 gives x = 6, and z starts level with the boss before
        // moveToPlayer lowers it.
        trans.parent = PlayerCar.instance.trans;
        Vector3 pos = trans.localPosition;
        pos.x = roadIdx * Game.instance.roadWidth;
        pos.y = 0f;
        pos.z = boss.trans.localPosition.z;
        trans.localPosition = pos;
        trans.localEulerAngles = Global.VECTOR_ZERO;
    }

    /// <summary>
    /// 固定轨迹
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="targetPos"></param>
    /// <param name="boss"></param>
    public void fixedRreset(Vector3 startPos, Vector3 targetPos, Boss1 boss)
    {
        fixedMove = true;
        this.targetPos = targetPos;
        this.boss = boss;
        // Fixed paths are in world space, so the bullet is detached; unlike dynamicReset, this
        // method does not call reset.
        trans.parent = null;
        trans.position = startPos;
        // Only bombs turn to face their target; the Bullet type keeps its rotation.
        if (bulletType != BulletType.Bullet)
        {
            trans.LookAt(targetPos);
        }
    }

    public override void recycleSelf()
    {
        // After the base recycle, the bullet is disabled and detached so a pooled instance does
        // not ride along with the car.
        base.recycleSelf();
        enabled = false;
        trans.parent = null;
        if (null != boss)
        {
            boss.recycleItem(this);
            boss = null;
        }
    }


    private void moveToPlayer()
    {
        Vector3 pos = trans.localPosition;
        // Height is pinned to the road, and z shrinks by speedZ each tick toward the car at local
        // z = 0.
        pos.y = 0f;
        pos.z -= speedZ;

        trans.localPosition = pos;
    }

    /// <summary>
    /// 飞回Boss
    /// </summary>
    private void moveToBoss()
    {
        // Fixed mode closes 15% of the world-space gap to the boss each tick. Lane mode eases x
        // toward the boss by 3% and y toward 2 units above it by 5%, while z grows by speedZ, the
        // reverse of moveToPlayer.
        if (fixedMove)
        {
            trans.position = Vector3.Lerp(trans.position, boss.trans.position, 0.15f);
        }
        else
        {
            Vector3 pos = trans.localPosition;
            pos.x = Mathf.Lerp(pos.x, boss.trans.localPosition.x, 0.03f);
            pos.y = Mathf.Lerp(pos.y, boss.trans.localPosition.y + 2, 0.05f);
            pos.z += speedZ;

            trans.localPosition = pos;
        }
    }
}
