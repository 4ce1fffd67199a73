using UnityEngine;

///
/// Item.
/// 赛道上的物品：金币、障碍、道具、宝箱、终点等，由所在场景的updateState每帧驱动.
///
public class Item : MonoBehaviour
{
    /// <summary>
    /// 物品类型.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// None makes init infer the type from the name. getTypeByName never returns it for a name
        /// it recognizes.
        /// </summary>
        None = 0,               //未设置，按名字推断
        Coin,                   //金币
        Score,                  //分数(魔法糖)
        Box,                    //神秘宝箱
        RandProp,               //随机道具(道具赛)
        Banana,                 //香蕉
        Missile,                //追踪导弹
        Obstacle,               //障碍
        Blow,                   //爆炸冲击
        Stunt,                  //特技台
        Spring,                 //弹簧
        SuperSpring,            //超级弹簧
        Speed,                  //加速带
        Shield,                 //护盾
        Magnet,                 //磁铁
        DoubleReward,           //双倍积分
        InvincibleSprint,       //无敌冲刺
        Hiding,                 //隐身
        Rocket,                 //火箭
        Medal,                  //奖牌
        Key,                    //钥匙
        /// <summary>
        /// Every digit in the name is joined into the index, so "TrialCar12" gives car 12.
        /// </summary>
        TrialCar,               //试驾车，名字里的数字是车的索引
        Finish,                 //终点
    }

    //下面字段在unity的prefab中设置
    public ItemType type = ItemType.None;                       //类型，None时由名字推断(见getTypeByName)
    /// <summary>
    /// Items that are knocked away or turned into a coin bag set this to 0. reset restores the
    /// prefab value.
    /// </summary>
    public int lossLife = 0;                                    //撞到车时车的生命变化，负数扣生命；撞开后为0
    /// <summary>
    /// Compared squared through objActivateDis. Changing it after init has no effect until the
    /// object is created again.
    /// </summary>
    public float activateDis = Global.ACTIVATE_DIS;             //与车的距离小于它时激活

    [HideInInspector]
    public bool isDynamic = false;                              //true动态生成(回收到池)，false场景自带

    protected Transform trans;                                  //Transform组件
    protected Rigidbody rigid;                                  //刚体(子类使用)
    protected Vector3 originScale = Global.VECTOR_ONE;          //初始大小
    protected Scene curScene;                                   //所在场景
    protected bool activated = false;                           //已激活
    protected float objActivateDis;                             //激活距离的平方
    protected bool hittedCar = false;                           //已经和车发生过作用(吃到、撞到或擦过)
    protected float delayTime = 0f;                             //重置后经过的时间
    /// <summary>
    /// Negative means not flying. checkCrashDir sets it to Global.ITEM_CRASH_TIME.
    /// </summary>
    protected float crashTime = -1f;                            //被撞飞的剩余时间
    protected Transform movedObj;                               //飞机子弹瞄准的对象
    protected bool coinBagChanged = false;                      //已变成钱袋
    protected bool planeCalled = false;                         //已叫来飞机攻击
    protected bool ufoAttacking = false;                        //正被UFO吸走

    private bool inited = false;
    private int originLossLife;                                 //初始的lossLife
    private Vector3 originPos;                                  //场景自带物品的初始位置
    private Quaternion originRot;                               //初始旋转
    private Vector3 crashDir;                                   //撞飞的速度
    private AudioSource selfSound;                              //自身的声音
    private Transform aimTarget;                                //导弹追踪的目标

    private const float HIT_DIS = 1.5f;                         //车身前方这个距离内算碰到(车身后方0.5)
    private const float CRASH_DIS = 30f;                        //冲击波的默认范围
    private const float ABILITY_DIS = 40f;                      //特殊车冲刺时影响前方物品的范围
    private const float MISSILE_SPEED = 80f;                    //导弹每秒飞行距离
    private const float MISSILE_TIME = 5f;                      //导弹最长飞行时间
    private const int COIN_BAG_COINS = 10;                      //钱袋的金币数

    /// <summary>
    /// 场景自带的物品登记到根节点的场景.
    /// </summary>
    void Awake()
    {
        init();
        // A pooled item is its own root, so only an item inside a segment prefab finds a Scene here.
        curScene = trans.root.GetComponent<Scene>();
        if (null != curScene)
        {
            curScene.addItem(this);
        }
    }

    /// <summary>
    /// 记录初始状态.
    /// </summary>
    private void init()
    {
        inited = true;
        trans = transform;
        originScale = trans.localScale;
        originPos = trans.localPosition;
        originRot = trans.localRotation;
        // The square saves a square root each frame. For example, 50 becomes 2500, which is
        // compared with sqrMagnitude.
        objActivateDis = activateDis * activateDis;
        selfSound = GetComponent<AudioSource>();
        movedObj = trans;
        if (type == ItemType.None)
        {
            type = getTypeByName(name);
            // An obstacle found by name and left at 0 in the prefab would never hurt or be knocked
            // away. Every check for harm reads lossLife < 0.
            if (type == ItemType.Obstacle && lossLife == 0)
            {
                lossLife = -1;
            }
        }
        // Taken after the inference above, so reset brings back the -1 and not the prefab's 0.
        originLossLife = lossLife;
    }

    /// <summary>
    /// 根据prefab名字得到类型.
    /// </summary>
    /// <returns>类型，不认识的名字为None(不和车发生作用).</returns>
    private static ItemType getTypeByName(string itemName)
    {
        // A name starting with a member's name has that type, so "Coin2" is a Coin; "Fenshu" is the
        // score pickup and the boss bombs ("Boss1BombSmall", "Boss1BombBig") are obstacles.
        if (itemName.StartsWith("Fenshu"))
        {
            return ItemType.Score;
        }
        if (itemName.Contains("Bomb"))
        {
            return ItemType.Obstacle;
        }
        ItemType[] types = (ItemType[])System.Enum.GetValues(typeof(ItemType));
        // The loop stops at index 1, so None is never matched by name.
        for (int i = types.Length - 1; i > 0; --i)
        {
            if (itemName.StartsWith(types[i].ToString()))
            {
                return types[i];
            }
        }
        return ItemType.None;
    }

    /// <summary>
    /// 重置状态，并登记到所在场景.
    /// </summary>
    public virtual void reset()
    {
        // Subclasses with their own Awake skip Item's, so the first reset records the start state.
        if (!inited)
        {
            init();
        }
        // Every flag must go back here. A stale hittedCar or planeCalled would leave the item
        // inert forever.
        activated = false;
        hittedCar = false;
        coinBagChanged = false;
        planeCalled = false;
        ufoAttacking = false;
        delayTime = 0f;
        crashTime = -1f;
        lossLife = originLossLife;
        // Restores the scale that the UFO shrank and the rotation from a spin or a missile's
        // LookAt.
        trans.localScale = originScale;
        trans.localRotation = originRot;
        if (!isDynamic)
        {
            // A segment's own item goes back to its spot and shows again if it was removed.
            trans.localPosition = originPos;
            gameObject.SetActive(true);
        }
        if (null != curScene)
        {
            curScene.addItem(this);
        }
    }

    /// <summary>
    /// 回收：离开场景，动态物品回到Game的池，场景自带的隐藏到场景重置.
    /// </summary>
    public virtual void recycleSelf()
    {
        if (null != curScene)
        {
            curScene.removeItem(this, true);
        }
        else
        {
            Game.instance.recycleItem(this);
        }
    }

    /// <summary>
    /// 设置所在场景，可以为null；reset时登记到场景.
    /// </summary>
    public void updateScene(Scene scene)
    {
        curScene = scene;
    }

    /// <summary>
    /// 获取所在场景.
    /// </summary>
    public Scene getCurScene()
    {
        return curScene;
    }

    /// <summary>
    /// 停止自身的声音.
    /// </summary>
    public void stopSelfSound()
    {
        if (null != selfSound)
        {
            selfSound.Stop();
        }
    }

    /// <summary>
    /// 设置导弹追踪的目标，null时直线飞行.
    /// </summary>
    public void updateAimTarget(Transform target)
    {
        aimTarget = target;
    }

    /// <summary>
    /// 每帧更新：靠近车时激活，碰到车所在车道时对车起作用.
    /// </summary>
    public void updateState()
    {
        // A recycled missile can still sit in a list when PlayerCar resets it on a scene change.
        if (!gameObject.activeSelf)
        {
            return;
        }
        PlayerCar car = PlayerCar.instance;
        if (!activated)
        {
            // An item beyond activateDis does nothing at all, not even a crash flight or a missile
            // flight.
            if ((trans.position - car.trans.position).sqrMagnitude > objActivateDis)
            {
                return;
            }
            activated = true;
            if (null != selfSound)
            {
                selfSound.Play();
            }
        }

        float deltaT = Time.fixedDeltaTime;
        if (crashTime > 0f)
        {
            crashTime -= deltaT;
            // Uses 0.01 and not 0, so a flight ending between steps recycles at once and does not
            // move one more step.
            if (crashTime < 0.01f)
            {
                recycleSelf();
            }
            else
            {
                checkCrashMove();
            }
            return;
        }

        if (type == ItemType.Missile)
        {
            moveMissile(deltaT);
            return;
        }

        // Only harmful items can be turned into coin bags, called for the plane or pulled by the
        // UFO. Coin bags drop to lossLife 0, so they are checked once.
        if (lossLife < 0)
        {
            if (!coinBagChanged)
            {
                checkCoinBagChange();
            }
            if (!planeCalled)
            {
                checkCallPlane();
            }
            checkUFOAttack();
        }
        // An item that is busy with a car ability or has already acted on the car cannot act on it
        // again.
        if (hittedCar || ufoAttacking || planeCalled)
        {
            return;
        }

        if (type == ItemType.Banana)
        {
            // A banana also spins the NPC cars that run into it.
            for (int i = NpcCar.cars.Count - 1; i >= 0; --i)
            {
                // The NPC body is tested in that car's own track frame, just like the player's.
                if (touchCar(getOffset(NpcCar.cars[i].transform, NpcCar.cars[i].carBody)))
                {
                    NpcCar.cars[i].enemyUseProp(Game.PropType.Banana, this);
                    recycleSelf();
                    return;
                }
            }
        }

        // The magnet pulls coins, sugar and coin bags. COIN_ATTRACTED_DIS is taken as a squared
        // distance: about 9 units, which reaches the next lane (5.5 away) a few units ahead.
        if ((type == ItemType.Coin || type == ItemType.Score || coinBagChanged) && PlayerCar.magnetState &&
            (trans.position - car.carBody.position).sqrMagnitude < Global.COIN_ATTRACTED_DIS)
        {
            trans.position = Vector3.Lerp(trans.position, car.carBody.position, 0.3f);
        }

        Vector3 offset = getOffset(car.trans, car.carBody);
        if (type == ItemType.Finish)
        {
            // The finish spans the whole road and every height.
            offset.x = 0f;
            offset.y = 0f;
        }
        // hittedCar is set first, so the effect in hitCar runs only once even when the item stays
        // on the road.
        if (touchCar(offset))
        {
            hittedCar = true;
            hitCar(car);
        }
        else if (offset.z < -0.5f && lossLife < 0)
        {
            // An obstacle just passed in the next lane is a near miss.
            hittedCar = true;
            float roadWidth = Game.instance.roadWidth;
            // This counts only the lane next to the car. With a roadWidth of 5.5, that is a
            // lateral offset between 2.75 and 8.25.
            if (Mathf.Abs(offset.x) > roadWidth * 0.5f && Mathf.Abs(offset.x) < roadWidth * 1.5f)
            {
                car.brushPast();
            }
        }
    }

    /// <summary>
    /// 物品相对车身的位置(在车的轨道坐标系中).
    /// </summary>
    /// <param name="carTrans">沿轨道移动的车.</param>
    /// <param name="body">车身，它的x是车道偏移.</param>
    private Vector3 getOffset(Transform carTrans, Transform body)
    {
        // The car's track frame minus the body's lateral and vertical offset. z is how far ahead
        // of the body the item is, and x is the lane difference.
        return carTrans.InverseTransformPoint(trans.position) - body.localPosition;
    }

    /// <summary>
    /// 是否碰到车：同一车道，车身前1.5到后0.5之间，车身没有高出1.5以上.
    /// </summary>
    private bool touchCar(Vector3 offset)
    {
        // y > -1.5 fails once the body is more than 1.5 above the item, so a car in the air passes
        // over.
        return Mathf.Abs(offset.x) < Game.instance.roadWidth * 0.5f && offset.z < HIT_DIS && offset.z > -0.5f &&
            offset.y > -HIT_DIS;
    }

    /// <summary>
    /// 碰到玩家的车.
    /// </summary>
    private void hitCar(PlayerCar car)
    {
        // A coin bag is checked before the type switch because it keeps its obstacle type.
        if (coinBagChanged)
        {
            car.showEatCoinEf();
            UIGameForm.Instance.UpdateCoins(COIN_BAG_COINS);
            recycleSelf();
            return;
        }

        switch (type)
        {
            // Cases that break are recycled at the end. Cases that return stay where they are,
            // with hittedCar stopping repeats.
            case ItemType.Coin:
                car.showEatCoinEf();
                UIGameForm.Instance.UpdateCoins(1);
                break;
            case ItemType.Score:
                car.showScoreEf((int)Global.SUGAR_SCORE);
                break;
            case ItemType.Box:
                // Game flies the box to the HUD and puts it back in the pool itself.
                if (null != curScene)
                {
                    curScene.removeItem(this, false, true);
                }
                Game.instance.eatBox(this);
                return;
            case ItemType.RandProp:
                car.eatProp(type);
                break;
            case ItemType.Banana:
                // A sprinting car knocks the banana away instead of spinning.
                if (PlayerCar.sprintState)
                {
                    checkCrashDir();
                    return;
                }
                car.eatProp(type);
                break;
            case ItemType.Obstacle:
                // An obstacle is never recycled on touch. It either flies off or stays put after
                // hurting the car once.
                if (PlayerCar.sprintState)
                {
                    // A sprinting car knocks the obstacle away and counts a destroyed car.
                    checkCrashDir();
                    Game.instance.showSmokeEf(trans.position, 0.5f);
                    car.startCombo(UIGameForm.ComboType.DestroyCar);
                }
                else if (!PlayerCar.hideState && !PlayerCar.flashState)
                {
                    // flashCar spends the shield instead of a life when one is up.
                    Game.instance.showPlayerHitEf(trans.position, 0.5f);
                    car.flashCar(lossLife);
                }
                return;
            case ItemType.Blow:
                Game.instance.showBombEf(trans.position, 0.5f);
                car.eatBlow(trans.position);
                break;
            case ItemType.Stunt:
                // The ramp's lane picks the stunt: a side ramp sends the car toward the middle.
                int lane = Mathf.RoundToInt(car.trans.InverseTransformPoint(trans.position).x / Game.instance.roadWidth);
                car.showStunt(lane < 0 ? PlayerCar.StuntType.Right : (lane > 0 ? PlayerCar.StuntType.Left : PlayerCar.StuntType.Middle));
                return;
            case ItemType.Spring:
                car.eatSpring(true);
                return;
            case ItemType.SuperSpring:
                car.eatSuperSpring(true);
                return;
            case ItemType.Speed:
                car.eatSpeed(true);
                return;
            case ItemType.Shield:
                car.showEatToolEf();
                car.useShield(true);
                break;
            case ItemType.Magnet:
                car.showEatToolEf();
                car.useMagnet(true);
                break;
            case ItemType.DoubleReward:
                car.showEatToolEf();
                car.useDouble(true);
                break;
            case ItemType.InvincibleSprint:
                car.showEatToolEf();
                car.useSprint(true, true);
                break;
            case ItemType.Hiding:
                car.showEatToolEf();
                car.eatHide(true);
                break;
            case ItemType.Rocket:
                car.showEatToolEf();
                car.useRocket(true);
                break;
            case ItemType.Medal:
                UIGameForm.Instance.UpdateMedals(1);
                break;
            case ItemType.Key:
                UIGameForm.Instance.UpdateKeys(1);
                break;
            case ItemType.TrialCar:
                int carIdx = 0;
                // Reads the digits of the name in order. A name with no digits gives 0.
                for (int i = 0; i < name.Length; ++i)
                {
                    if (char.IsDigit(name[i]))
                    {
                        carIdx = carIdx * 10 + (name[i] - '0');
                    }
                }
                car.trialCar(carIdx, trans);
                // Compared after trialCar, so the item is taken as the body only when the car
                // really switched to it.
                if (PlayerCar.curTrialCarIdx == carIdx)
                {
                    // The item becomes the car's body, so it leaves the segment for good.
                    if (null != curScene)
                    {
                        curScene.removeItem(this, false, true);
                    }
                    return;
                }
                break;
            case ItemType.Finish:
                // Guards against a second gameComplete call while completed is already set.
                if (!PlayerCar.completed)
                {
                    car.gameComplete();
                }
                return;
            default:
                return;
        }
        recycleSelf();
    }

    /// <summary>
    /// 导弹飞行：追踪目标，打中玩家时由玩家处理(NPC车自己检查追踪它的导弹).
    /// </summary>
    private void moveMissile(float deltaT)
    {
        delayTime += deltaT;
        // The missile travels at most 80 a second for 5 s, so about 400 units, then it is recycled
        // unhit.
        if (delayTime > MISSILE_TIME)
        {
            recycleSelf();
            return;
        }
        if (null != aimTarget)
        {
            checkRotate();
        }
        trans.Translate(Global.VECTOR_FORWARD * (MISSILE_SPEED * deltaT), Space.Self);
        // A hit is a body within 2 units, since the squared distance is under 4.
        if (null != aimTarget && aimTarget == PlayerCar.instance.carBody &&
            (aimTarget.position - trans.position).sqrMagnitude < 4f)
        {
            // eatProp recycles the missile the car was warned of; any other one recycles here.
            PlayerCar.instance.eatProp(type);
            if (null != curScene)
            {
                recycleSelf();
            }
        }
    }

    /// <summary>
    /// 冲击波范围内的障碍被撞飞.
    /// </summary>
    /// <param name="dis">范围，小于0时用默认范围.</param>
    public void checkRangeCrash(float dis)
    {
        // Only a harmful item that is not already flying is knocked away. A negative dis means the
        // 30 unit default.
        if (lossLife >= 0 || crashTime > 0f)
        {
            return;
        }
        if (dis < 0f)
        {
            dis = CRASH_DIS;
        }
        if ((trans.position - PlayerCar.instance.carBody.position).sqrMagnitude < dis * dis)
        {
            // Set so the item cannot also touch the car or count as a near miss.
            hittedCar = true;
            checkCrashDir();
            Game.instance.showSmokeEf(trans.position, 0.5f);
        }
    }

    /// <summary>
    /// 被撞飞：方向为离开车身并向上，不再伤车.
    /// </summary>
    protected void checkCrashDir()
    {
        // The item leaves flat away from the body at speed 30 and rises at 15 a second.
        // checkCrashMove takes 30 a second off that, so the item peaks after 0.5 s.
        Vector3 dir = trans.position - PlayerCar.instance.carBody.position;
        dir.y = 0f;
        dir = dir.normalized;
        dir.y = 0.5f;
        crashDir = dir * 30f;
        crashTime = Global.ITEM_CRASH_TIME;
        // From here the item no longer hurts, and updateState skips its ability checks.
        lossLife = 0;
        stopSelfSound();
    }

    /// <summary>
    /// 被撞飞时的移动和翻滚.
    /// </summary>
    protected void checkCrashMove()
    {
        float deltaT = Time.fixedDeltaTime;
        crashDir.y -= 30f * deltaT;
        trans.position += crashDir * deltaT;
        // Spins twice a second around its own x axis.
        trans.Rotate(Global.VECTOR_RIGHT * (720f * deltaT));
    }

    /// <summary>
    /// 朝向目标：导弹朝追踪目标，其余朝玩家的车.
    /// </summary>
    protected void checkRotate()
    {
        trans.LookAt(null != aimTarget ? aimTarget : PlayerCar.instance.carBody);
    }

    /// <summary>
    /// 5号车冲刺时前方的障碍变成钱袋.
    /// </summary>
    protected void checkCoinBagChange()
    {
        if (isAbilityInRange(5))
        {
            coinBagChanged = true;
            lossLife = 0;
            Game.instance.showSmokeEf(trans.position, 0.5f);
        }
    }

    /// <summary>
    /// 6号车(飞机)冲刺时叫飞机攻击前方的障碍.
    /// </summary>
    protected void checkCallPlane()
    {
        if (isAbilityInRange(6))
        {
            planeCalled = true;
            // movedObj starts as the item's own transform in init.
            PlayerCar.instance.planeAttack(null != movedObj ? movedObj : trans);
            // The item blows up once the bullet (100 a second) has had time to cover ABILITY_DIS; a
            // reset or an earlier recycle in between cancels it.
            DelayInvoke.delayDo(() =>
            {
                if (planeCalled && gameObject.activeSelf)
                {
                    Game.instance.showBombEf(trans.position, 0.5f);
                    recycleSelf();
                }
            }, ABILITY_DIS / 100f);
        }
    }

    /// <summary>
    /// 7号车(UFO)冲刺时把前方的障碍吸走.
    /// </summary>
    protected void checkUFOAttack()
    {
        if (!ufoAttacking)
        {
            // The first hit only latches the pull, so the motion starts on the next step. Once
            // latched, the pull runs even after the sprint ends.
            ufoAttacking = isAbilityInRange(7);
            return;
        }
        Vector3 pos = PlayerCar.instance.getUFOBulletPos();
        // Closes 20% of the gap to the bullet each step while shrinking 10% toward zero. It is
        // recycled within 1 unit.
        trans.position = Vector3.Lerp(trans.position, pos, 0.2f);
        trans.localScale = Vector3.Lerp(trans.localScale, Global.VECTOR_ZERO, 0.1f);
        if ((trans.position - pos).sqrMagnitude < 1f)
        {
            recycleSelf();
        }
    }

    /// <summary>
    /// 指定的车正在用自身能力冲刺，并且物品在车前方范围内.
    /// </summary>
    private bool isAbilityInRange(int carId)
    {
        if (!PlayerCar.sprintState || PlayerCar.sprintOfTool ||
            (PlayerCar.curTrialCarIdx < 0 ? Game.instance.curCarId : PlayerCar.curTrialCarIdx) != carId)
        {
            return false;
        }
        Vector3 offset = getOffset(PlayerCar.instance.trans, PlayerCar.instance.carBody);
        // The distance counts all three axes, so the range is 40 units ahead in any lane or
        // height.
        return offset.z > 0f && offset.sqrMagnitude < ABILITY_DIS * ABILITY_DIS;
    }
}
