/*
 * Drives the player's vehicle along a chain of spline tracks with three lanes, turning swipes into
 * lane changes and jumps, and timing every power-up, hazard and car-specific ability. On each
 * physics step moveCar advances a normalised progress value, passedTime, along the current Scene's
 * spline, places the root transform there and eases the body toward the chosen lane's x offset.
 * camFollow then trails the body, and updateState counts timers down and ends expired states. When
 * progress nears 1, changeScene moves to the next scene and rescales speeds to the new spline
 * length. Many states are public static flags that other game code reads, and init must run before
 * physics starts because it assigns the scene and spline.
 */
using UnityEngine;
using System.Collections.Generic;

///
/// PlayerCar.
/// 游戏中的主角控制类.
///
public class PlayerCar : MonoBehaviour
{
    //下面字段必须在unity的prefab中set
    public Global.Axis wheelAxis = Global.Axis.Down;			//轮子转动轴
	/// <summary>
	/// Passed to Game.WrapValue together with passedTime before each spline sample, so it decides
	/// how progress outside 0..1 maps onto the track.
	/// </summary>
	public WrapMode wrapMode = WrapMode.Clamp;					//轨道的wrapMode
    public Transform[] wheels;									//轮子
    public BoxCollider defCollider;								//默认的BoxCollider
    public Transform trail;										//下坡动作的轨迹
    public Transform innerCarBody;								//可以换的车子
    public GameObject rocketPrefab;								//火箭
    public Transform effectPrefab;								//车子的特效
    public Transform petPoint;                                  //宠物位置

    //下面字段在unity或代码可以设置，因为还没有UI界面设置它们
    private float camH = 15f;									//摄像机的高度偏移
    private float camDis = 20f;								    //摄像机的距离
    /// <summary>
    /// Multiplied by roadWidth to give the distance at which the body stops yawing toward the new
    /// lane and turns straight again: 5.5 * 0.5 = 2.75 units with the defaults. Awake overwrites it
    /// from Game.instance.
    /// </summary>
    private float carTurnBackRate = 0.5f;						//车在转弯时相对于转弯目的地的偏移剩百分之50时摄像机开始往回转
    /// <summary>
    /// Used as a Lerp factor per step, scaled by fixedDeltaTime. At a 0.02 s step and a value of 5,
    /// the body covers 10% of the remaining lateral gap each step.
    /// </summary>
    private float carMoveXSpeed = 5f;							//车身在转弯时沿X的速率(保证车能跟随摄像机)
    private float carTurnYSpeed = 5f;							//车身沿Y的偏移
    private float carTurnYAngle = 30f;							//车身Y的偏移角度
    /// <summary>
    /// The lane x offset is roadIdx * roadWidth, so the three lanes sit at -5.5, 0 and 5.5 with
    /// this default. Awake replaces it with Game.instance.roadWidth.
    /// </summary>
    private float roadWidth = 5.5f;								//二道间的距离
    /// <summary>
    /// Speeds are fractions of the current spline per second, because moveCar adds fixedDeltaTime *
    /// moveSpeed to passedTime. A value of 0.05 therefore crosses a whole spline in 20 seconds,
    /// whatever its length.
    /// </summary>
    private float initSpeed = 0.05f;							//初始速度
    /// <summary>
    /// Cruising speed that moveSpeed eases back to. updateInitSpeed computes it from initSpeed plus
    /// the endless speed-ups and caps it at Game.instance.maxSpeed scaled to the spline length.
    /// </summary>
    private float curMaxSpeed = 0.05f;                          //当前速度
    /// <summary>
    /// Extra fraction per second added on top of curMaxSpeed while speedState is on.
    /// updateInitSpeed recomputes it as a constant divided by the spline length.
    /// </summary>
    private float speedStateSpeed = 0.04f;						//冲速状态增加的速度
    private float moveSpeed = 0.05f;							//车移动的速度
    /// <summary>
    /// Counts down in updateState. Each time it drops below zero it is reset to 0.2 and the score
    /// UI gets the distance, bonus and combo totals.
    /// </summary>
    private float updateScoreTime = 0.2f;                       //更新分数UI的间隔时间

    //下面一些值和状态的初始化放在reset里而不是初始化时
    [HideInInspector]
    public Transform trans;										//Transform组件
    [HideInInspector]
    public Transform carBody;                                   //车的主体
    [HideInInspector]
    public Game.PropType curPropType;							//当前道具

    //private
    private bool activeInput = false;
    private DirectInput curDirect = DirectInput.Null;
    private Vector3 beganPos;

    /// <summary>
    /// playAnim records the clip it started on the car here. Turn and idle animation triggers check
    /// it so that they do not cut into a running Jump.
    /// </summary>
    private PlayerCar.ManAnimState curCarAnimState = ManAnimState.Drive;//车动画的状态机
    private PlayerCar.ManAnimState curManAnimState = ManAnimState.Drive;//人动画的状态机

    /// <summary>
    /// Kept within -1..1 by every lane change. handleTouch, showStunt and eatBlow convert it to
    /// roadPosX, which moveCar eases the body toward.
    /// </summary>
    private int roadIdx = 0;									//车道的索引，0中间；-1左边；1右边
    private float roadPosX = 0f;								//根据车道在x轴的位置

    private Vector3 wheelDir;									//轮子转动方向
    private Scene curScene;										//当前所在场景
    private Spline curSpline;									//场景的轨道
    private float passedTime;									//经过的时间
    private float curSplineLen;									//沿着轨道的长度

    private Rigidbody rigid;                                    //玩家主刚体
    private Animation carAnim;                                  //玩家车的动画
    private Animation manAnim;                                  //玩家人的动画

    /// <summary>
    /// Set to 3 seconds whenever flashCar starts or extends blinking; updateState counts it down
    /// only while flashState is true.
    /// </summary>
    private float flashTime = -1f;								//刷新时间
    /// <summary>
    /// Visibility toggles each time this runs below zero, after which it is reloaded with 0.1, so
    /// the car blinks about 30 times in a 3 second flash.
    /// </summary>
    private float flashInterval;								//刷新间隔
    /// <summary>
    /// Timers of this kind use -1 to mean idle. updateState only ticks them while the value is
    /// above -fixedDeltaTime, so -1 is skipped and any positive start runs down once. init sets
    /// this one to -1 when it clears state.
    /// </summary>
    private float goldTime = 0.4f;								//金色状态the gold state
    private float speedTime = -1f;								//冲速the speed state
	private float keyInputTime = 0f;							//按键的cd与touch的cd分开

    private bool speedRevertState = false;						//冲速状态的恢复
    private bool speedState = false;							//冲速状态
    private bool comboState = false;							//连击状态

    // 是否进入特殊状态,当大于0时进入，当小于或等于0时退出，因为某些动作需要短时间播放给玩家看,若没有没值为-1
    private float shieldTime = -1f;								//护盾
    private float scoreTime = -1f;								//分数
    private float magnetTime = -1f;                             //吸金币
    private float doubleTime = -1f;								//双倍积分
    private float sprintTime = -1f;								//冲刺
	private float hitTime = -1f;								//碰到障碍物
    private float hideTime = -1f;								//隐身
	
    /// <summary>
    /// Unlike the other timers this one counts up from zero. Once it passes 0.5 s the landing ray
    /// check is allowed to end the jump.
    /// </summary>
    private float jumpTime = -1f;								//跳起
    private float stuntTime = -1f;								//跳起危险
    /// <summary>
    /// Runs from 1 to below 0. updateState turns it into the body's yaw, so the car spins while it
    /// runs.
    /// </summary>
    private float bananaTime = -1f;								//吃到香蕉
    private float springTime = -1f;								//弹簧

    private Transform goldEffect;								//金色状态,需要时通过资源创建它们
    private Transform speedEffect;
    private Transform shieldEffect;
    private Transform smokeEffect;
    private Transform addScoreEff;
    private Transform magnetEffect;
    private Transform sprintEffect;
    private Transform hitBlockEffect;
    private Transform bananaEffect;
    private Transform shockWaveEffect;
    private Transform eatToolEffect;

    private List<Material> flashMaterials = new List<Material>();   //闪烁时需要改变颜色的材质
    private List<Color> flashColors = new List<Color>();            //材质的颜色
    private List<Renderer> flashRender = new List<Renderer>();      //闪烁时开关的Render

    /// <summary>
    /// Negative amount of gas removed on each physics step while a nitro sprint runs. Start derives
    /// it from fixedDeltaTime, so the drain per second stays the same at any physics rate.
    /// </summary>
    private float deNitroNum;                                   //冲刺时每帧消耗的能量
    private float comboTime = 0f;								//连击
    
	private GameObject effectObjs;								//将所有特效放到一起来管理开关，减少gc
	private GameObject shadowObj;								//阴影

    private int lastRoadIdx;                                    //上一个车道
	
    private LayerMask roadLayerMask;							//有效道路对应的检测层
    private Transform detectRoadObj;							//射线让其贴地的那个物体

    private Ray ray;

    /// <summary>
    /// Vertical velocity change applied on every step of a spring jump. eatSpring overwrites it
    /// with its downForce argument.
    /// </summary>
    private float springDownForce = -0.5f;                      //弹簧往下的力
    /// <summary>
    /// Same as springDownForce, for the super spring. eatSuperSpring overwrites it.
    /// </summary>
    private float superSpringDownForce = -0.5f;                 //弹簧往下的力

    private int speedUpTimes = 0;                               //无尽模式的加速次数

    private float rocketTime = -1f;                             //火箭
    private GameObject rocketObj;                               //火箭物体

    /// <summary>
    /// Sprint length granted by brushPast. init and restoreTrialCar read it from the owned car's
    /// SprintTime ability, and trialCar from the trial car's.
    /// </summary>
    private float brushPastTime = 0.2f;                         //冲刺的加速时间	
    /// <summary>
    /// When true, the end of a sprint skips the blink, shock wave and crash check. useSprint sets
    /// it for sprints given an explicit time, and clearSomeState sets it before ending a sprint
    /// silently.
    /// </summary>
    private bool brushPastSprint = false;                       //对象撞到木箱或boss碰到冲刺燃烧所加的状态,这样在冲刺结束时不用再执行木箱撞玩家而爆炸的功能
    
    private BaseBoss boss;                                      //boss对象
    /// <summary>
    /// Added to Global.COMBO_TIME when updateState decides whether the combo window has closed.
    /// Start sets it to 3 in endless mode when the combo bonus is in use, otherwise to 0.
    /// </summary>
    private float extraComboTime = 0f;                          //当道具时间增长了3秒，这个时间要计算进去

    private bool guidePausing = false;                          //引导时暂停标志
    /// <summary>
    /// Counts down from 0.5 during a guide pause. updateState scales moveSpeed by it, so the car
    /// slows to a stop as it reaches zero.
    /// </summary>
    private float guidePauseTime;                               //引导时暂停时间
    /// <summary>
    /// Index into Global.STAGE_DISTANCE. getDisScore advances it by at most one per call, and the
    /// distance past the last stage boundary scores stage + 1 points per unit.
    /// </summary>
    private int disStage = 0;                                   //里程对应的阶段类型
    private float comboScore = 0f;                              //连击分数

    private Pet pet;                                            //宠物
    private Transform camFollowObj;                             //摄像机跟随的对象

    /// <summary>
    /// Endless distance at which the next distance banner is shown. getDisScore moves it forward
    /// after each banner.
    /// </summary>
    private int nextTipDis;                                     //下一个提示的距离
    private int nextTipIdx = 0;                                 //下一个提示的值

    /// <summary>
    /// While false, moveCar stops updating curSplineDis and changeScene stops adding spline lengths
    /// to Game.distance. changeScene turns it back on once GuideItem.guideOver is set.
    /// </summary>
    private bool canCalcDis = true;                             //新手引导关卡中，引导结束前不计算里程
    
    /// <summary>
    /// While true, Update and FixedUpdate return at once, freezing input and movement during the
    /// boss death sequence.
    /// </summary>
    private bool bossDying = false;                             //关卡boss否正在死亡过程中.
    private Transform ufoPos;                                   //用UFO打中位置
    private Transform aimArrowPos;                              //追踪炸弹的箭头
    /// <summary>
    /// While true, Update and FixedUpdate return early, so the car neither moves nor takes input.
    /// eatProp sets it when a missile hits and clears it after a 1 s delay.
    /// </summary>
    private bool beAttackedStop = false;                        //被停止行为的状态
    /// <summary>
    /// Slows the car and blocks lane-change animations, body yaw and sprint starts. eatProp and
    /// enemyUseProp set it for 1 s.
    /// </summary>
    private bool beAttackedSpeedDown = false;                   //被减速状态
    private Transform missilePos;                               //导弹发射的位置
    /// <summary>
    /// Holds the missile last aimed at this car. changeScene moves it into the next scene, and
    /// eatProp removes or recycles it when it hits.
    /// </summary>
    private Item trackMissile;                                  //追踪炸弹，只保留一个，若中途又发射表示它已经炸过了

    /// <summary>
    /// Kept so that restoreTrialCar can swap the owned car back after innerCarBody has been pointed
    /// at a trial model.
    /// </summary>
    private Transform realInnerCarBody;                         //真实的车，当试车时会清理真实的车

    private float trialCarTime;                                 //试车时间
    private int rankIdx = 1;                                    //当前跑车位置
    /// <summary>
    /// GameLife captured when trialCar starts. restoreTrialCar adds or removes life until GameLife
    /// matches it again.
    /// </summary>
    private int beforeTrialCarLife = 2;                         //试车前的生命值

    private float tankAttackTime;                               //坦克攻击时间
    private float tankAttackInterval = 0.2f;                    //坦克攻击间隔
    private Transform tankBulletPos;                            //坦克子弹位置
    private Transform planeBulletPos;                           //飞机子弹位置
    private Transform ufoBullet;                                //UFO子弹
    
    /// <summary>
    /// Captured in Awake from the body's prefab scale. The boat tween and trial-car swaps scale
    /// back to it.
    /// </summary>
    private Vector3 carBodyOriginScale = Global.VECTOR_ONE;     //车身初始大小

	/// <summary>
	/// Assigned in Awake. Other objects reach the player through it, so only the most recently
	/// awakened PlayerCar is reachable.
	/// </summary>
	public static PlayerCar instance = null;						
	public static bool flashState = false;						//刷新状态或无敌状态来自hit
    public static float curSplineDis = 0f;					    //根据轨道样条线计算的当前距离
    public static bool shieldState = false;					    //护盾状态
    public static bool magnetState = false;					    //磁铁状态
    public static bool doubleState = false;					    //双倍积分状态
    public static bool sprintState = false;					    //冲刺状态
	public static bool completed = false;						//完成关卡
	public static bool hideState = false;						//隐身状态
    public static bool failed = false;                          //失败
    public static float otherScore = 0f;                        //各种奖励获得的积分
    /// <summary>
    /// Cleared by stunts, springs, bananas, bounces and blasts. While false, handleTouch throws
    /// away every direction except Up.
    /// </summary>
    public static bool canChangeRoad = true;						//能否改变车道,与stunt状态相关
    public static bool showEnd = false;                         //播放终点的动画
    public static bool rocketState = false;                     //火箭状态
    public static bool isReady = false;                         //比赛已开始
    public static bool fightingBoss = false;                    //是否正在和老板战斗
    public static bool bossFighted = false;                     //是否已经和老板战斗过了
    public static bool jumpState = false;                       //跳跃状态
    public static bool springState = false;                     //弹簧状态
    public static bool superSpringState = false;                //超级弹簧状态
    /// <summary>
    /// Whenever this is 0 or above, it replaces Game.instance.curCarId in the speed and car-ability
    /// checks. The recurring test "curTrialCarIdx == n || (curTrialCarIdx &lt; 0 &amp;&amp;
    /// curCarId == n)" selects car n either way.
    /// </summary>
    public static int curTrialCarIdx = -1;                      //当前试车的车的索引（-1表示没在试车中）
    public static int carTrialedIdx = -1;                       //在本次关卡或无尽模式中，已经试过的车的车的索引（-1表示没有试车）
    /// <summary>
    /// True for timed sprints from items, brush-pasts, revive and start, which count down
    /// sprintTime. False for a nitro sprint, which drains gas every step and unlocks the
    /// car-specific abilities.
    /// </summary>
    public static bool sprintOfTool = true;                     //是不是道具带来的冲刺

    /// <summary>
    /// 输入方向.
    /// </summary>
    private enum DirectInput
    {
        /// <summary>
        /// handleTouch compares these values as ints with GuideItem.curGuideType, so changing the
        /// numbers changes which swipe a guide step accepts.
        /// </summary>
        Null = 0,
        Left = 1,
        Right = 2,
        Up = 3,
        Down = 4,
    }

    /// <summary>
    /// 人和车的动画状态.
    /// </summary>
    public enum ManAnimState
    {
        /// <summary>
        /// playAnim turns each member into a string with ToString and uses it as a clip name on
        /// carAnim and manAnim. A member without a matching clip is skipped, so renaming a member
        /// silently stops its animation.
        /// </summary>
        None = 0,
        Drive = 1,
        TurnLeft = 2,
        TurnRight = 3,
        StuntMiddle = 4,
        StuntLeft = 5,
        StuntRight = 6,
        Jump = 7,
        Huanhu = 8,
        Stop = 9,
        Huitou = 10,
        Chijing = 11,
        Shibai = 12,
        spring = 13,
        Rocket = 14,
        Attack = 15,
    }

    /// <summary>
    /// 特技类型.
    /// </summary>
    public enum StuntType
    {
        /// <summary>
        /// showStunt maps each type to the matching Stunt* animation. Left and Right also move the
        /// car one lane, unless it is already at that edge.
        /// </summary>
        Middle = 0,
        Left = 1,
        Right = 2,
    }

    /// <summary>
    /// 创建特效、人、宠物并获取各个节点.
    /// </summary>
    void Awake()
    {
        // Set first so that everything below, and any later caller, reaches this object through
        // PlayerCar.instance.
        instance = this;
        trans = transform;
        carBody = trans.Find("Player");
        carAnim = carBody.GetComponent<Animation>();
        // Halts the car's default clip until init plays Drive.
        carAnim.Stop();

        // Every effect is a child of one prefab instance, found by name. A renamed child makes the
        // later SetActive calls fail on a null reference.
        Transform effects = (Transform)Instantiate(effectPrefab);
        goldEffect = effects.Find("GoldEffect");
        speedEffect = effects.Find("SpeedEffect");
        shieldEffect = effects.Find("ShieldEffect");
        smokeEffect = effects.Find("SmokeEffect");
        addScoreEff = effects.Find("AddScore");
        magnetEffect = effects.Find("MagnetEffect");
        sprintEffect = effects.Find("SprintEffect");
        hitBlockEffect = effects.Find("HitEffect");
        bananaEffect = effects.Find("StarEffect");
        shockWaveEffect = effects.Find("ShockWave");
        eatToolEffect = effects.Find("EatToolEffect");
        effectObjs = effects.gameObject;
        shadowObj = carBody.Find("Shadow").gameObject;
        rocketObj = (GameObject)Instantiate(rocketPrefab);

        // The driver model is chosen by Player.ChoseRoleId from Resources, then parented to the
        // body with zeroed local transform so that it sits in the seat.
        Transform man = (Transform)Instantiate(Resources.Load<Transform>("Car/Man" + Player.ChoseRoleId));
        man.parent = carBody;
        man.localPosition = Global.VECTOR_ZERO;
        man.localScale = Global.VECTOR_ONE;
        man.localEulerAngles = Global.VECTOR_ZERO;
        manAnim = man.Find("Body").GetComponent<Animation>();
        manAnim.Stop();
        // Only the driver's middle stunt clip is slowed here. The car's turn and jump clip speeds
        // are set in init and again after every car swap.
        manAnim[ManAnimState.StuntMiddle.ToString()].speed = 0.77f;

        rocketObj.transform.parent = carBody;
        rocketObj.transform.localPosition = Global.VECTOR_ZERO;
        rocketObj.transform.localEulerAngles = Global.VECTOR_ZERO;
        effects.parent = carBody;
        effects.localPosition = Global.VECTOR_ZERO;
        effects.localEulerAngles = Global.VECTOR_ZERO;

        // The pet exists only when a mount point is assigned and the chosen pet is unlocked.
        // Start, brushPast and usePetSkill all check pet for null.
        if (null != petPoint && !PlayerData.IsPetLocked(Player.ChosePetId))
        {
            pet = (Pet)Instantiate(Resources.Load<Pet>("Car/Pet" + Player.ChosePetId));
        }

        // Uses the root's Rigidbody, or the body's when the root has none.
        rigid = rigidbody;
        if (null == rigid)
        {
            rigid = carBody.rigidbody;
        }
        if (null == defCollider)
        {
            defCollider = trans.GetComponent<BoxCollider>();
        }
        // A low centre of mass keeps the body from tipping over when forces push it.
        rigid.centerOfMass = new Vector3(0f, 0.1f, 0f);

        // Tuning from the shared Game object replaces the defaults given in the field
        // initialisers.
        carTurnBackRate = Game.instance.carTurnBackRate;
        carMoveXSpeed = Game.instance.carMoveXSpeed;
        carTurnYSpeed = Game.instance.carTurnYSpeed;
        carTurnYAngle = Game.instance.carTurnYAngle;
        roadWidth = Game.instance.roadWidth;

        switch (wheelAxis)
        {
            case Global.Axis.Back:
                wheelDir = Global.VECTOR_BACK;
                break;
            case Global.Axis.Down:
                wheelDir = Global.VECTOR_DOWN;
                break;
            case Global.Axis.Forward:
                wheelDir = Global.VECTOR_FORWARD;
                break;
            case Global.Axis.Left:
                wheelDir = Global.VECTOR_LEFT;
                break;
            case Global.Axis.Right:
                wheelDir = Global.VECTOR_RIGHT;
                break;
            case Global.Axis.Up:
                wheelDir = Global.VECTOR_UP;
                break;
            default:
                wheelDir = Global.VECTOR_DOWN;
                break;
        }
        // moveCar rotates each wheel by wheelDir * moveSpeed degrees per physics step. At a speed
        // of 0.05, that is 75 degrees per step around the chosen axis.
        wheelDir *= 1500f;

        realInnerCarBody = innerCarBody;
        // Collects the man and car renderers whose material has _Color. Blinking and the
        // transparent hide state work only on these lists.
        checkFlashMaterial(manAnim.transform.parent);
        checkFlashMaterial(innerCarBody);
        // isOnRoad casts only against this layer, so jumps and springs land only on colliders in
        // the "Road" layer.
        roadLayerMask = LayerMask.GetMask(new string[] { "Road" });
        detectRoadObj = carBody.Find("DetectRoad");
        ufoPos = carBody.Find("UFO");
        aimArrowPos = carBody.Find("AimArrow");
        missilePos = carBody.Find("Missile");
        tankBulletPos = carBody.Find("TankBullet");
        planeBulletPos = carBody.Find("PlaneBullet");
        ufoBullet = carBody.Find("UFOBullet");
        // Clears trial state left by a previous run, since these are static.
        carTrialedIdx = -1;
        curTrialCarIdx = -1;
        carBodyOriginScale = carBody.localScale;
        trans.name = "Player";
        enabled = true;
    }

    /// <summary>
    /// 根据无尽模式的加成设置连击时间和擦身检测范围.
    /// </summary>
    void Start()
    {
        // Multiplying by fixedDeltaTime turns the per-second drain Global.NITRO_DENUM into a
        // per-step amount for UpdateGas.
        deNitroNum = -Global.NITRO_DENUM * Time.fixedDeltaTime;
        if (Game.gameMode == Game.GameMode.Endless && Player.GetInstance().UseComboLastTime)
        {
            extraComboTime = 3f;
        }
        else
        {
            extraComboTime = 0f;
        }

        // With the radar bonus the brush-past box grows to 1.5 times its depth. The center moves
        // forward by a quarter of the base depth, so the rear edge stays put and all the extra
        // reach lies on the positive z side.
        float radarScale = 1f;
        if (Game.gameMode == Game.GameMode.Endless && Player.GetInstance().UseRadar)
        {
            radarScale = 1.5f;
        }
        BoxCollider brushCollider = carBody.Find("BrushPast").GetComponent<BoxCollider>();
        Vector3 size = brushCollider.size;
        size.z = Global.BRUSH_PAST_SIZE_Z * radarScale;
        brushCollider.size = size;
        size = brushCollider.center;
        size.z = Global.BRUSH_PAST_POS_Z + Global.BRUSH_PAST_SIZE_Z * Mathf.Abs(radarScale - 1f) * 0.5f;
        brushCollider.center = size;

        if (null != pet)
        {
            pet.reset(petPoint);
        }

        canCalcDis = true;
        // On the first level of the first scene during the guide, the distance is not counted and
        // the HUD is hidden. changeScene turns counting back on once the guide is over.
        if (PlayerData.IsGuiding && Game.gameMode == Game.GameMode.Level && Game.curSceneId == 0 && Game.curLevelId == 0)
        {
            canCalcDis = false;
            UIGameForm.Instance.HideUI();
        }
    }

    void Update()
    {
        // Input is read every rendered frame but is ignored under the same conditions that freeze
        // physics in FixedUpdate.
        if (UIGameForm.IsGamePause || completed || failed || !isReady || Game.changingScene || bossDying || beAttackedStop)
        {
            return;
        }
        checkDirect();
    }

    void FixedUpdate()
    {
        if (UIGameForm.IsGamePause || completed || failed || !isReady || Game.changingScene || bossDying || beAttackedStop)
        {
            return;
        }
        // Order matters: the camera reads the body position that moveCar has just set, and
        // updateState then adjusts speeds for the next step.
        moveCar();
        camFollow();
        updateState();
    }

    /// <summary>
    /// 重置状态.
    /// </summary>
    public void init(Scene scene, bool revive, bool clearState = true)
    {
        // clearState is false only when the car is moved between endless scenes, so power-up
        // timers and flags keep running across the move.
        if (clearState)
        {
            rocketTime = -1f;
            flashTime = -1f;
            goldTime = -1f;
            speedTime = -1f;
            shieldTime = -1f;
            scoreTime = -1f;
            magnetTime = -1f;
            doubleTime = -1f;
            sprintTime = -1f;
            hitTime = -1f;
            completed = false;
            failed = false;
            magnetState = false;
            shieldState = false;
            doubleState = false;
            sprintState = false;
            // Makes updateState ease moveSpeed toward curMaxSpeed once no boost is active.
            speedRevertState = true;
            flashState = false;
            flashInterval = 0.1f;
            speedState = false;
            keyInputTime = 0f;
            roadIdx = 0;
            roadPosX = 0f;
            // bounceCar sends the car back to this lane, so before the first lane change a bounce
            // moves the car to index -1.
            lastRoadIdx = -1;
            comboTime = 0f;
            canChangeRoad = true;
            jumpTime = -1f;
            stuntTime = -1f;
            bananaTime = -1f;
            hideTime = -1f;
            hideState = false;
            springTime = -1f;
            jumpState = false;
            springState = false;
            showEnd = false;
            rocketState = false;
            brushPastSprint = false;
            superSpringState = false;
            // The sprint length from brush-pasts comes from the selected car's data.
            brushPastTime = DTCarsData.Instance.GetAbility(Game.instance.curCarId, DTCarsData.CarsAbility.SprintTime);
        }
        guidePausing = false;
        comboState = false;
        curDirect = DirectInput.Null;
        ufoBullet.gameObject.SetActive(false);
        shadowObj.SetActive(true);
        effectObjs.SetActive(true);
        trail.gameObject.SetActive(false);
        Transform effectChild = effectObjs.transform;
        // Every effect child is switched off, while the container itself stays active so that
        // later effects can simply enable their own child.
        for (int i = effectChild.childCount - 1; i >= 0; --i)
        {
            effectChild.GetChild(i).gameObject.SetActive(false);
        }
        resetFlashMaterial();
        // Revive: a 3 s blink makes the car invulnerable, and unless the scene is switching, a
        // tool sprint is started and its timer overwritten to 3 s. The body is lifted 0.5, physics
        // is turned back on and the race continues without the start sequence.
        if (revive)
        {
            flashCar(0);
            if (!Game.changingScene)
            {
                useSprint(true, true, -1);
                sprintTime = 3f;
            }
            Vector3 pos = trans.position;
            pos.y += 0.5f;
            trans.position = pos;
            rigid.isKinematic = false;
            rigid.useGravity = true;
            updateInitSpeed();
            isReady = true;
            enabled = true;
        }
        else
        {
            bossDying = false;
            nextTipIdx = 0;
            // The first banner distance is the first entry of Global.TIP_DIS. getDisScore works
            // through the rest.
            nextTipDis = Global.TIP_DIS[nextTipIdx];
            isReady = false;
            fightingBoss = false;
            bossFighted = false;
            disStage = 0;
            otherScore = 0f;
            comboScore = 0f;
            curScene = scene;
            curSpline = curScene.spline;
            curSplineLen = curSpline.Length;
            updateInitSpeed();
            speedUpTimes = 0;
            moveSpeed = initSpeed * 0.1f;
            passedTime = 0f;
            rigid.isKinematic = true;
            rigid.useGravity = false;
            // The guide level starts without the start animation, since showStart receives false.
            if (PlayerData.IsGuiding && Game.gameMode == Game.GameMode.Level && Game.curSceneId == 0 && Game.curLevelId == 0)
            {
                Game.instance.showStart(false);
            }
            else
            {
                Game.instance.showStart(true);
            }
            enabled = true;
        }
        curPropType = Game.PropType.None;
        camFollowObj = null;
        camH = Game.instance.camH;
        camDis = Game.instance.camDis;
        playAnim(ManAnimState.Drive);
        carBody.localEulerAngles = Global.VECTOR_ZERO;
        // Velocities are reset only on a non-kinematic body. In the fresh-start path the body has
        // just been made kinematic, so they are left alone.
        if (!rigid.isKinematic)
        {
            rigid.velocity = Global.VECTOR_ZERO;
            rigid.angularVelocity = Global.VECTOR_ZERO;
        }
        Game.mainCam.transform.localEulerAngles = Global.VECTOR_ZERO;
        Game.mainCam.transform.localPosition = Global.VECTOR_ZERO;
        innerCarBody.gameObject.SetActive(true);
        rocketObj.SetActive(false);

        // These clip speeds are applied again after every car swap, because a swapped model brings
        // its own Animation component.
        carAnim[ManAnimState.Jump.ToString()].speed = 1.2f;
        carAnim[ManAnimState.TurnLeft.ToString()].speed = 2f;
        carAnim[ManAnimState.TurnRight.ToString()].speed = 2f;
        manAnim[ManAnimState.TurnLeft.ToString()].speed = 2f;
        manAnim[ManAnimState.TurnRight.ToString()].speed = 2f;

        ufoPos.gameObject.SetActive(false);
        aimArrowPos.gameObject.SetActive(false);
        beAttackedStop = false;
        beAttackedSpeedDown = false;
        missilePos.gameObject.SetActive(true);
    }

    /// <summary>
    /// 沿着轨道移动车.
    /// </summary>
    void moveCar()
    {
        // passedTime is the fraction of the current spline covered. moveSpeed is in fractions per
        // second, so longer splines need a smaller moveSpeed for the same world speed.
        float deltaT = Time.fixedDeltaTime;
        passedTime += deltaT * moveSpeed;
        // The next scene is taken slightly before passedTime reaches 1. changeScene itself returns
        // unless passedTime has reached 0.99.
        if (passedTime > 0.997f)
        {
            changeScene();
        }

        // Boss scenes and the guide stretch do not add to the live distance.
        if (!curScene.isBoss && canCalcDis)
        {
            curSplineDis = curSplineLen * passedTime;
        }

        //轮子转动
        Vector3 rotateSpeed = wheelDir * moveSpeed;
        for (int i = wheels.Length - 1; i >= 0; --i)
        {
            wheels[i].Rotate(rotateSpeed);
        }
        //使用rotation来表达转弯中轨道倾斜的rotation，这样位置就不会受欧拉角的影响(欧拉角到-180度时会再回到正方向)
        trans.rotation = curSpline.GetOrientationOnSpline(Game.WrapValue(passedTime, 0f, 1f, wrapMode));

        rotateSpeed = trans.eulerAngles;
        rotateSpeed.z = 0f;
        trans.eulerAngles = rotateSpeed;
        //沿轨道设置位置
        rotateSpeed = curSpline.GetPositionOnSpline(Game.WrapValue(passedTime, 0f, 1f, wrapMode));
        // The root is snapped onto the spline. Lane offset and height live on carBody's local
        // position, which physics and the code below control.
        trans.position = rotateSpeed;

        //平滑改变车身的x偏移
        rotateSpeed = carBody.localPosition;
        // Exponential easing toward the lane: at 0.02 s and carMoveXSpeed 5, each step closes 10%
        // of the gap between the body's x and roadPosX.
        rotateSpeed.x = Mathf.Lerp(rotateSpeed.x, roadPosX, deltaT * carMoveXSpeed);

        // During protected or airborne states, a body that sinks below -0.15 is put back to 0.1
        // and its motion is cleared, so it cannot drop through the road.
        if (rotateSpeed.y < -0.15f)
        {
            if (flashState || sprintState || hideState || speedState || jumpState || springState || superSpringState)
            {
                rotateSpeed.y = 0.1f;
                if (!beAttackedSpeedDown && !beAttackedStop)
                {
                    carBody.localEulerAngles = Global.VECTOR_ZERO;
                }
                if (!rigid.isKinematic)
                {
                    rigid.velocity = Global.VECTOR_ZERO;
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                }
            }
        }
        // A rocket eases the body toward 10 units above the track, 10% of the gap per step.
        if (rocketState)
        {
            rotateSpeed.y = Mathf.Lerp(rotateSpeed.y, 10f, 0.1f);
        }
        // A body that has fallen more than 10 units under the track is put back at 0.5 in every
        // state.
        if (rotateSpeed.y < -10f)
        {
            rotateSpeed.y = 0.5f;
        }

        // A nitro sprint with car 6 or 7 eases the body up to Global.PLANE_FLY_H. Gravity was
        // turned off for these cars in useSprint.
        if (sprintState && !sprintOfTool)
        {
            //飞行类的车冲刺时升到固定高度
            if (curTrialCarIdx == 6 || curTrialCarIdx == 7 || (curTrialCarIdx < 0 && (Game.instance.curCarId == 6 || Game.instance.curCarId == 7)))
            {
                rotateSpeed.y = Mathf.Lerp(rotateSpeed.y, Global.PLANE_FLY_H, 0.1f);
            }
        }
        carBody.localPosition = rotateSpeed;
        //相对于二道来说需要加0.002f,否则在转弯时会有问题
        if (!beAttackedSpeedDown && !beAttackedStop)
        {
            if (roadPosX > rotateSpeed.x + 0.002f)
            {
                if (Mathf.Abs(rotateSpeed.x - roadPosX) < roadWidth * carTurnBackRate)
                {
                    carBody.localRotation = Quaternion.Lerp(carBody.localRotation, Quaternion.Euler(new Vector3(0f, 0f, 0f)), deltaT * carTurnYSpeed);
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                }
                else
                {
                    carBody.localRotation = Quaternion.Lerp(carBody.localRotation, Quaternion.Euler(new Vector3(0f, carTurnYAngle, 0f)), deltaT * carTurnYSpeed);
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                }
            }
            else if (roadPosX < rotateSpeed.x - 0.002f)
            {
                if (Mathf.Abs(rotateSpeed.x - roadPosX) < roadWidth * carTurnBackRate)
                {
                    carBody.localRotation = Quaternion.Lerp(carBody.localRotation, Quaternion.Euler(new Vector3(0f, 0f, 0f)), deltaT * carTurnYSpeed);
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                }
                else
                {
                    carBody.localRotation = Quaternion.Lerp(carBody.localRotation, Quaternion.Euler(new Vector3(0f, -carTurnYAngle, 0f)), deltaT * carTurnYSpeed);
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                }
            }
            else
            {
                // When the body is already on its lane, yaw and roll are eased out over a few
                // steps and the pitch is left alone.
                rotateSpeed = carBody.localEulerAngles;
                rotateSpeed.y = 0f;
                rotateSpeed.z = 0f;
                carBody.localRotation = Quaternion.Slerp(carBody.localRotation, Quaternion.Euler(rotateSpeed), 0.1f);
            }
            // A pitch over 5 degrees either way is treated as a tumble. The pitch is cleared and the
            // body is pushed down.
            if (Mathf.Abs(Mathf.DeltaAngle(0f, carBody.localEulerAngles.x)) > 5f)
            {
                carBody.localEulerAngles = Global.VECTOR_ZERO;
                if (!rigid.isKinematic)
                {
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                }
                rigid.AddForce(Global.VECTOR_DOWN, ForceMode.VelocityChange);
            }
        }
        // Falls are capped at 18 units per second downward.
        rotateSpeed = rigid.velocity;
        if (rotateSpeed.y < -18f)
        {
            rotateSpeed.y = -18f;
            rigid.velocity = rotateSpeed;
        }
    }

    /// <summary>
    /// 摄像机跟随.
    /// </summary>
    void camFollow()
    {
        float deltaT = Time.fixedDeltaTime;
        //根据轨道的y偏移值
        Vector3 camDir = Game.instance.camDir;
        // The camera takes the configured pitch and roll but follows the track's current yaw.
        camDir.y = trans.eulerAngles.y;
        // Nitro sprints with the boat (car 4) and the planes (cars 6 and 7) move the camera to
        // their own distance, height and field of view. Other cars keep whatever the camera last
        // had.
        if (sprintState && !sprintOfTool)
        {
            if (curTrialCarIdx == 4 || (curTrialCarIdx < 0 && Game.instance.curCarId == 4))
            {
                camDis = Mathf.Lerp(camDis, Global.BOAT_CAM_DIS, 0.05f);
                camH = Mathf.Lerp(camH, Global.BOAT_CAM_H, 0.1f);
                Game.mainCam.fieldOfView = Mathf.Lerp(Game.mainCam.fieldOfView, Game.instance.speedFieldView, 0.1f);
            }
            else if (curTrialCarIdx == 6 || curTrialCarIdx == 7 || (curTrialCarIdx < 0 && (Game.instance.curCarId == 6 || Game.instance.curCarId == 7)))
            {
                camDis = Mathf.Lerp(camDis, Global.PLANE_CAM_DIS, 0.05f);
                camH = Mathf.Lerp(camH, Global.PLANE_CAM_H, 0.1f);
                Game.mainCam.fieldOfView = Mathf.Lerp(Game.mainCam.fieldOfView, Global.PLANE_CAM_FIELD, 0.1f);
            }
        }
        else
        {
            // Outside a nitro sprint, a speed boost pulls the camera in and widens the view,
            // except at the finish. Otherwise both ease back to the configured values.
            camH = Mathf.Lerp(camH, Game.instance.camH, 0.1f);
            if (speedState && !showEnd)
            {
                camDis = Mathf.Lerp(camDis, Global.SPEED_CAM_DIS, 0.05f);
                Game.mainCam.fieldOfView = Mathf.Lerp(Game.mainCam.fieldOfView, Game.instance.speedFieldView, 0.3f);
            }
            else
            {
                camDis = Mathf.Lerp(camDis, Game.instance.camDis, 0.05f);
                Game.mainCam.fieldOfView = Mathf.Lerp(Game.mainCam.fieldOfView, Game.instance.normalFieldView, 0.15f);
            }
        }
        // Each step covers 20% of the rotation gap. The camera is then placed camDis behind the
        // body along its own forward axis, and its height is eased 30% toward the body's height
        // plus camH.
        Quaternion camRotation = Quaternion.Lerp(Game.mainCamTrans.rotation, Quaternion.Euler(camDir), 0.2f);
        camDir = carBody.position - camRotation * Vector3.forward * camDis;
        camDir.y = Mathf.Lerp(Game.mainCamTrans.position.y, carBody.position.y + camH, 0.3f);
        Game.mainCamTrans.position = camDir;
        Game.mainCamTrans.rotation = camRotation;
    }

    /// <summary>
    /// 处理手机触屏操作.
    /// </summary>
    void handleTouch()
    {
        // An input is dropped and cleared when lane changes are locked (unless it is a jump), when
        // jumping at the finish, during a scene switch, when a guide step wants a different
        // direction or is still pausing, or while the car is stopped by a hit.
        if ((!canChangeRoad && curDirect != DirectInput.Up) || (showEnd && curDirect == DirectInput.Up) || Game.changingScene ||
            (GuideItem.fixTouch && (guidePausing || (int)curDirect != (int)GuideItem.curGuideType)) || beAttackedStop)
        {
            curDirect = DirectInput.Null;
            return;
        }

        // The boat's nitro sprint pins the car to the middle lane and ignores every swipe.
        if (sprintState && !sprintOfTool)
        {
            if (curTrialCarIdx == 4 || (curTrialCarIdx < 0 && Game.instance.curCarId == 4))
            {
                curDirect = DirectInput.Null;
                roadIdx = 0;
                roadPosX = roadIdx * roadWidth;
                return;
            }
        }

        // Lanes are clamped to -1..1. lastRoadIdx is recorded so that bounceCar can send the car
        // back after a side collision. The turn animation is skipped while a rocket or jump
        // animation owns the car, or while the car is slowed by a hit.
        if (curDirect == DirectInput.Left)
        {
            if (roadIdx > -1)
            {
                lastRoadIdx = roadIdx;
                roadIdx--;
                roadPosX = roadIdx * roadWidth;
                if (!rocketState && curCarAnimState != ManAnimState.Jump && !beAttackedStop && !beAttackedSpeedDown)
                {
                    playAnim(ManAnimState.TurnLeft);
                }
                if (GuideItem.fixTouch)
                {
                    hideGuide();
                }
            }
        }
        else if (curDirect == DirectInput.Right)
        {
            if (roadIdx < 1)
            {
                lastRoadIdx = roadIdx;
                roadIdx++;
                roadPosX = roadIdx * roadWidth;
                if (!rocketState && curCarAnimState != ManAnimState.Jump && !beAttackedStop && !beAttackedSpeedDown)
                {
                    playAnim(ManAnimState.TurnRight);
                }
                if (GuideItem.fixTouch)
                {
                    hideGuide();
                }
            }
        }
        else if (curDirect == DirectInput.Up)
        {
            // Up jumps unless a hit is active. Down only passes the guide check. Any accepted
            // swipe during a guide step closes the guide.
            if (!beAttackedStop && !beAttackedSpeedDown)
            {
                jump();
            }
            if (GuideItem.fixTouch)
            {
                hideGuide();
            }
        }
        // Cleared so that checkDirect can accept the next swipe, since it reads input only while
        // curDirect is Null.
        curDirect = DirectInput.Null;
    }

    /// <summary>
    /// 键盘操作.
    /// </summary>
    void keyInput()
    {

        if (keyInputTime >= 0.05f && curDirect == DirectInput.Null)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                curDirect = DirectInput.Left;
                keyInputTime = 0f;
                handleTouch();
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                curDirect = DirectInput.Right;
                keyInputTime = 0f;
                handleTouch();
            }
            else if (Input.GetKeyDown(KeyCode.W))
            {
                curDirect = DirectInput.Up;
                keyInputTime = 0f;
                handleTouch();
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                curDirect = DirectInput.Down;
                keyInputTime = 0f;
                handleTouch();
            }
        }
    }

    /// <summary>
    /// 查询触屏状态.
    /// </summary>
    void checkDirect()
    {
        // Swipes are read from the first touch only, and only while no direction is waiting to be
        // handled.
        if (Input.touchCount > 0 && curDirect == DirectInput.Null)
        {
            Touch touch = Input.GetTouch(0);
            Vector3 direct;

            // The press position is stored as the swipe start.
            if (!activeInput && touch.phase == TouchPhase.Began)
            {
                activeInput = true;
                beganPos = touch.position;
            }

            if (activeInput)
            {
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended ||
                    touch.phase == TouchPhase.Canceled)
                {
                    // The swipe vector is the current pointer position minus the start. Each axis
                    // must beat both the threshold and the best projection so far, so the axis
                    // with the largest projection wins. Example, threshold 50, swipe (30, 80): Up
                    // scores 80, Down -80, Left -30 and Right 30, so Up is chosen.
                    direct = Input.mousePosition - beganPos;

                    float minDot = Global.CHECK_INPUT_DIS;
                    float dot = Vector3.Dot(direct, Global.VECTOR_UP);
                    if (dot > minDot)
                    {
                        minDot = dot;
                        curDirect = DirectInput.Up;
                        activeInput = false;
                    }

                    dot = Vector3.Dot(direct, Global.VECTOR_DOWN);
                    if (dot > minDot)
                    {
                        minDot = dot;
                        curDirect = DirectInput.Down;
                        activeInput = false;
                    }

                    dot = Vector3.Dot(direct, Global.VECTOR_LEFT);
                    if (dot > minDot)
                    {
                        minDot = dot;
                        curDirect = DirectInput.Left;
                        activeInput = false;
                    }

                    dot = Vector3.Dot(direct, Global.VECTOR_RIGHT);
                    if (dot > minDot)
                    {
                        minDot = dot;
                        curDirect = DirectInput.Right;
                        activeInput = false;
                    }

                    // The gesture is used once and handled at once. activeInput stays false until
                    // the next touch begins.
                    if (!activeInput)
                    {
                        handleTouch();
                    }
                }
            }

            // A touch released before moving far enough ends without a direction.
            if (activeInput &&
               (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended))
            {
                activeInput = false;
            }
        }
        else
        {
            activeInput = false;
        }
    }

    /// <summary>
    /// 切换场景.
    /// </summary>
    void changeScene()
    {
        // Also stops a second call from switching twice within the same pass.
        if (passedTime < 0.99f || null == curScene)
        {
            return;
        }

        // A missile aimed at the car is removed from the old scene. The block further down hands
        // it to the new scene and resets it.
        if (null != trackMissile &&
            null != trackMissile.getCurScene())
        {
            trackMissile.getCurScene().removeItem(trackMissile, false, false);
        }

        // The total distance grows by the full length of the finished spline, while curSplineDis
        // starts again at 0 on the new one.
        if (!curScene.isBoss && canCalcDis)
        {
            Game.distance += curSplineLen;
        }
        if (!canCalcDis && GuideItem.guideOver)
        {
            canCalcDis = true;
        }
        // Scenes form a linked list. When nextScene is null, curScene becomes null and the guard
        // at the top of this method returns on every later call.
        curScene = curScene.nextScene;

        if (null != curScene)
        {
            passedTime = 0f;
            curSplineDis = 0f;
            curSpline = curScene.spline;
            curSplineLen = curSpline.Length;
            updateInitSpeed();

            // Without an active boost, moveSpeed is eased back toward the new curMaxSpeed.
            if (!speedState && !sprintState)
            {
                speedRevertState = true;
            }
            // Speeds are fractions of a spline, so they are rescaled for the new length. With car
            // speed s and normal road length N, a spline of length 2N gives half the fraction per
            // second and the same world speed.
            moveSpeed = curMaxSpeed;

            // Entering the last scene moves the camera to the finish view and marks the level
            // complete.
            if (curScene.isEnd)
            {
                showEndCam();
                Game.levelComplete = true;
            }

            // A car slowed by a hit stays at 40% of cruising speed after the switch.
            if (beAttackedSpeedDown)
            {
                moveSpeed = curMaxSpeed * 0.4f;
            }

            if (null != trackMissile)
            {
                trackMissile.updateScene(curScene);
                trackMissile.reset();
            }
        }
    }

    /// <summary>
    /// 切换动画.
    /// </summary>
    /// <param name="manState"> 人的状态 </param>
    /// <param name="carState"> 车的状态 </param>
    void playAnim(ManAnimState manState, ManAnimState carState = ManAnimState.None)
    {
        // During a nitro sprint with car 3, drive and turn clips on the car are replaced by
        // Attack. The driver keeps the requested clip.
        if (curTrialCarIdx == 3 || (curTrialCarIdx < 0 && Game.instance.curCarId == 3))
        {
            if (sprintState && !sprintOfTool)
            {
                if (manState == ManAnimState.Drive || manState == ManAnimState.TurnLeft || manState == ManAnimState.TurnRight ||
                    carState == ManAnimState.Drive || carState == ManAnimState.TurnLeft || carState == ManAnimState.TurnRight)
                {
                    carState = ManAnimState.Attack;
                }
            }
        }
            
        string stateStr = manState.ToString();
        //没有指定车的状态时车播放与人相同的动画
        if (carState == ManAnimState.None && null != carAnim[stateStr])
        {
            curCarAnimState = manState;
            carAnim.Stop();
            carAnim.Play(stateStr);
        }
        else if (null != carAnim[carState.ToString()])
        {
            curCarAnimState = carState;
            carAnim.Stop();
            carAnim.Play(carState.ToString());
        }

        if (null != manAnim[stateStr])
        {
            //驾驶状态下随机播放休息动作来缓解玩家视觉疲劳
            if (manState == ManAnimState.Drive)
            {
                manAnim.transform.localPosition = Global.VECTOR_ZERO;
                manAnim.transform.localEulerAngles = Global.VECTOR_ZERO;
                if(UnityEngine.Random.Range(1, 101) < 30) {
                    if(UnityEngine.Random.Range(1, 101) < 50) {
                        manState = ManAnimState.Chijing;
                    }
                    else {
                        manState = ManAnimState.Huitou;
                    }
                }
            }
            curManAnimState = manState;
            manAnim.Stop();
            manAnim.Play(manState.ToString());
        }
    }

    /// <summary>
    /// 车呈现刷新状态.
    /// </summary>
    public void flashCar(int lossLife)
    {
        // lossLife 0 only blinks. A negative lossLife is a hit. Any call cancels a swipe in
        // progress.
        activeInput = false;
        if (completed || failed || Game.levelComplete)
        {
            return;
        }

        // While already blinking, a call only restarts the 3 s timer. Hits during blinking
        // therefore cost no life and no speed.
        if (flashState)
        {
            flashTime = 3f;
            return;
        }

        flashState = true;
        flashInterval = 0.1f;
        flashTime = 3f;

        // A hit uses up the shield if one is active. Without a shield, speed drops to 10% of
        // initSpeed, life changes by lossLife and any speed boost ends.
        if (lossLife < 0)
        {
            hitTime = 0.3f;
            hitBlockEffect.gameObject.SetActive(true);

            if (shieldState)
            {
                useShield(false);
            }
            else
            {
                moveSpeed = initSpeed * 0.1f;
                UIGameForm.Instance.UpdateLife(lossLife);
                eatSpeed(false, -1);
            }
            Game.instance.shakeCam(Global.VECTOR_ONE * 0.5f, 0.2f);
        }

        // Runs on every call, including blinks with lossLife 0. When GameLife is at or below 9527,
        // a trial car is swapped back instead of failing. Otherwise the run fails, the revive
        // prompt appears after 0.2 s and the game pauses.
        if (UIGameForm.Instance.GameLife <= 9527)
        {
            if (curTrialCarIdx > 0)
            {
                readyRestoreTrialCar();
                return;
            }
            failed = true;
            playAnim(ManAnimState.Shibai, ManAnimState.None);
            carBody.localEulerAngles = Global.VECTOR_ZERO;
            DelayInvoke.delayDo(() => {
                UIGameForm.Instance.ShowRivive();
            }, 0.2f);
            if (!rigid.isKinematic)
            {
                rigid.velocity = Global.VECTOR_ZERO;
                rigid.angularVelocity = Global.VECTOR_ZERO;
            }
            clearSomeState();
            effectObjs.SetActive(false);
            UIGameForm.IsGamePause = true;
        }
        else
        {
            // A surviving car loses its velocity unless it is in the air from a jump or spring.
            if (!rigid.isKinematic && !jumpState && !springState && !superSpringState)
            {
                rigid.velocity = Global.VECTOR_ZERO;
                rigid.angularVelocity = Global.VECTOR_ZERO;
            }
        }
    }

    /// <summary>
    /// 吃到金币效果.
    /// </summary>
    public void showEatCoinEf()
        {
            // The gold flash lasts 0.2 s. updateState turns it off.
            goldTime = 0.2f;
            goldEffect.gameObject.SetActive(true);
        }

    /// <summary>
    /// 冲速道具.
    /// </summary>
    /// <param name="eat">是否吃到,true吃到,false恢复</param>
    /// <param name="time">时间，若值为-1时表示默认值</param>
    public void eatSpeed(bool eat, float time = -1f)
    {
        // While a sprint is active the boost has no timer (speedTime -1, and updateState does not
        // count it during sprints), so it lasts as long as the sprint. Once the sprint ends, the
        // next step takes speedTime below zero and calls eatSpeed(false).
        if (sprintState)
        {
            speedTime = -1;
            speedRevertState = false;
            speedEffect.gameObject.SetActive(false);
            speedState = true;
            return;
        }

        if (eat)
        {
            // The default pickup lasts 1 s, plays the sprint animation, adds 100 bonus points and
            // shifts the NPC's distance offset by -5. An explicit time such as the 2 s prop does
            // none of these.
            if (time < 0)
            {
                speedTime = 1f;
                UIGameForm.Instance.PlaySpine(GameConfig.GameSpineType.Sprint, carBody.position);
                otherScore += 100f;
                if (null != NpcCar.instance)
                {
                    NpcCar.instance.updateDisOffset(-5f);
                }
            }
            else
            {
                speedTime = time;
            }
        }
        else
        {
            speedTime = -1;
        }
        speedState = eat;
        speedRevertState = !eat;
        speedEffect.gameObject.SetActive(eat);
    }

    /// <summary>
    /// 吃护盾道具.
    /// </summary>
    public void useShield(bool use)
    {
        shieldState = use;
        if (use)
        {
            // Shield length comes from item ability 3. The UI receives it as whole seconds.
            shieldTime = PlayerData.GetItemsAbility(3);
            shieldEffect.gameObject.SetActive(true);
            UIGameForm.Instance.ShowItemLastTime(GameConfig.ItemType.Shield, (int)shieldTime);
        }
        else
        {
            shieldTime = -1f;
            shieldEffect.gameObject.SetActive(false);
            UIGameForm.Instance.HideItemLastTime(GameConfig.ItemType.Shield);
        }
    }

    /// <summary>
    /// 显示加分效果.
    /// </summary>
    public void showScoreEf(int score)
        {
            // Doubled while double score is active. The effect stays visible for 0.4 s.
            if (doubleState)
            {
                score *= 2;
            }
            otherScore += score;
            scoreTime = 0.4f;
            addScoreEff.gameObject.SetActive(true);
        }

    /// <summary>
    /// 吃吸金币铁道具.
    /// </summary>
    /// <param name="use">true使用，false恢复.</param>
    /// <param name="time">时间，大于当前剩余时间时使用该时间，否则（或不大于0时）使用默认时间.</param>
    public void useMagnet(bool use, float time = -1f)
    {
        if (use)
        {
            // An explicit time is used only if the magnet is off or would run out sooner.
            // Otherwise the full default duration from item ability 2 is applied. Example: 5 s
            // left and a stunt's 1.2 s gives the default, while the magnet off and 1.2 s gives 1.2
            // s.
            if (time > 0 && (!magnetState || magnetTime < time))
            {
                magnetTime = time;
            }
            else
            {
                magnetTime = PlayerData.GetItemsAbility(2);
                UIGameForm.Instance.ShowItemLastTime(GameConfig.ItemType.Magnet, (int)magnetTime);
            }
            magnetEffect.gameObject.SetActive(true);
        }
        else
        {
            magnetTime = -1;
            magnetEffect.gameObject.SetActive(false);
            UIGameForm.Instance.HideItemLastTime(GameConfig.ItemType.Magnet);
        }
        magnetState = use;
    }

    /// <summary>
    /// 吃双倍积分道具.
    /// </summary>
    /// <param name="use">true使用，false恢复.</param>
    public void useDouble(bool use)
    {
        // Duration comes from item ability 1.
        doubleState = use;
        if (use)
        {
            doubleTime = PlayerData.GetItemsAbility(1);
            UIGameForm.Instance.ShowItemLastTime(GameConfig.ItemType.DoubleReward, (int)doubleTime);
        }
        else
        {
            doubleTime = -1f;
            UIGameForm.Instance.HideItemLastTime(GameConfig.ItemType.DoubleReward);
        }
    }

    /// <summary>
    /// 冲刺.
    /// </summary>
    /// <param name="use">true使用，false恢复.</param>
    /// <param name="useTool">true道具使用，false燃烧使用（前者创建冲刺提示，后者爆开木箱.</param>
    /// <param name="time">时间，若小于0表示默认时间.</param>
    public void useSprint(bool use, bool useTool, float time = -1f)
    {
        // Car abilities apply only for trial cars or car ids of 3 and above. During a nitro sprint
        // every new sprint is treated as nitro. Car 3 attacks, car 4 moves to the middle lane and
        // grows to Global.BOAT_MAX_SCALE over 0.5 s, and cars 6 and 7 stop and lose gravity; car 7
        // also shows its UFO bullet.
        if (use && (curTrialCarIdx > 0 || Game.instance.curCarId >= 3))
        {
            if (sprintState && !sprintOfTool)
            {
                useTool = false;
            }
            if (!useTool)
            {
                if (curTrialCarIdx == 3 || (curTrialCarIdx < 0 && Game.instance.curCarId == 3))
                {
                    playAnim(ManAnimState.Attack);
                }
                else if (curTrialCarIdx == 4 || (curTrialCarIdx < 0 && Game.instance.curCarId == 4))
                {
                    roadIdx = 0;
                    roadPosX = roadIdx * roadWidth;
                    Go.killAllTweensWithTarget(carBody);
                    Go.to(carBody, 0.5f, new GoTweenConfig().scale(Global.VECTOR_ONE * Global.BOAT_MAX_SCALE, false));
                }
                else if (curTrialCarIdx == 6 || (curTrialCarIdx < 0 && Game.instance.curCarId == 6))
                {
                    rigid.velocity = Global.VECTOR_ZERO;
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                    rigid.useGravity = false;
                }
                else if (curTrialCarIdx == 7 || (curTrialCarIdx < 0 && Game.instance.curCarId == 7))
                {
                    rigid.velocity = Global.VECTOR_ZERO;
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                    rigid.useGravity = false;
                    ufoBullet.gameObject.SetActive(true);
                }
            }
        }
        // The flag is set before eatSpeed runs below, so eatSpeed takes its sprint branch and
        // starts an untimed boost.
        sprintState = use;
        if (use)
        {
            // A car slowed or stopped by a hit cannot sprint. The start is undone and both effects
            // are switched off.
            if (beAttackedSpeedDown || beAttackedStop)
            {
                sprintState = false;
                speedState = false;
                speedRevertState = false;
                sprintEffect.gameObject.SetActive(false);
                speedEffect.gameObject.SetActive(false);
                return;
            }
            eatSpeed(true, -1f);
            sprintEffect.gameObject.SetActive(true);

            brushPastSprint = false;
            sprintOfTool = useTool;
            // Without a time, an item sprint uses item ability 5, shows the UI timer and shifts
            // the NPC offset by -6. With a time (brush-past, start bonus) it marks
            // brushPastSprint, so its end is silent, and shifts the offset by -2.
            if (useTool)
            {
                if (time < 0)
                {
                    sprintTime = PlayerData.GetItemsAbility(5);
                    if (null != NpcCar.instance)
                    {
                        NpcCar.instance.updateDisOffset(-6);
                    }
                    UIGameForm.Instance.ShowItemLastTime(GameConfig.ItemType.InvincibleSprint, (int)sprintTime);
                }
                else
                {
                    sprintTime = time;
                    brushPastSprint = true;
                    if (null != NpcCar.instance)
                    {
                        NpcCar.instance.updateDisOffset(-2);
                    }
                }
            }
            else
            {
                // A nitro sprint has no timer. updateState drains gas for it on every step.
                sprintTime = -1f;
                if (null != NpcCar.instance)
                {
                    NpcCar.instance.updateDisOffset(-6);
                }
            }
        }
        else
        {
            // Ending undoes the car abilities: the boat scales back to its original size, and the
            // planes hide the UFO bullet and regain gravity unless a rocket is active.
            if (curTrialCarIdx == 4 || (curTrialCarIdx < 0 && Game.instance.curCarId == 4))
            {
                Go.killAllTweensWithTarget(carBody);
                Go.to(carBody, 0.5f, new GoTweenConfig().scale(carBodyOriginScale, false));
            }
            else if (curTrialCarIdx == 6 || curTrialCarIdx == 7 || (curTrialCarIdx < 0 && (Game.instance.curCarId == 6 || Game.instance.curCarId == 7)))
            {
                ufoBullet.gameObject.SetActive(false);
                if (!rocketState)
                {
                    rigid.useGravity = true;
                }
            }
            sprintTime = -1;

            sprintEffect.gameObject.SetActive(false);

            // A sprint that ends loudly blinks the car, shows a shock wave and lets the scene, and
            // any boss, check for crash items in range.
            if (!brushPastSprint)
            {
                flashCar(0);
                showShockWave();
                curScene.checkRangeCrashItem(-1f);
                if (null != boss)
                {
                    boss.checkRangeCrashItem();
                }
            }
            brushPastSprint = false;
            UIGameForm.Instance.HideItemLastTime(GameConfig.ItemType.InvincibleSprint);
        }
    }

    /// <summary>
    /// 更新玩家当前状态.
    /// </summary>
    void updateState()
        {
            float deltaT = Time.fixedDeltaTime;
            // A fixed 0.2 s score refresh, driven by the physics step.
            updateScoreTime -= deltaT;
            if (updateScoreTime < 0f)
            {
                updateScoreTime = 0.2f;
                UIGameForm.Instance.UpdateScore((int)(getDisScore() + otherScore + comboScore));
            }
            // While flashing, every 0.1 s the effect container and shadow switch on or off
            // together and the car's renderers follow, which gives the blink.
            if (flashState)
            {
                flashTime -= deltaT;
                if (flashTime > 0)
                {
                    #region
                    flashInterval -= deltaT;
                    if (flashInterval < 0)
                    {
                        flashInterval = 0.1f;
                        bool active = effectObjs.activeSelf;
                        shadowObj.SetActive(!active);
                        effectObjs.SetActive(!active);
                        active = !active;
                        for (int i = flashRender.Count - 1; i >= 0; --i)
                        {
                            flashRender[i].enabled = active;
                        }
                    }
                    #endregion
                }
                else
                {
                    flashState = false;
                    flashTime = -1f;
                    shadowObj.SetActive(true);
                    effectObjs.SetActive(true);
                    // At the end of blinking, a hidden car gets its 0.3 alpha back instead of full
                    // colour, since blinking reset the materials.
                    if (hideState)
                    {
                        Color color;
                        for (int i = flashMaterials.Count - 1; i >= 0; --i)
                        {
                            color = flashColors[i];
                            color.a = 0.3f;
                            flashColors[i] = color;
                            flashMaterials[i].SetColor("_Color", color);
                        }
                        for (int i = flashRender.Count - 1; i >= 0; --i)
                        {
                            flashRender[i].enabled = true;
                        }
                    }
                    else
                    {
                        resetFlashMaterial();
                    }
                }
            }

            // The -deltaT test lets a timer reach a small negative value once, which shuts the
            // effect off and parks the timer at -1.
            if (goldTime > -deltaT)
            {
                goldTime -= deltaT;
                if (goldTime < 0f)
                {
                    goldTime = -1f;
                    goldEffect.gameObject.SetActive(false);
                }
            }

            // While boosted, moveSpeed eases 5% per step toward curMaxSpeed plus the boost. The
            // boost timer counts down only outside sprints.
            if (speedState)
            {
                if (!beAttackedSpeedDown && !beAttackedStop)
                {
                    moveSpeed = Mathf.Lerp(moveSpeed, curMaxSpeed + speedStateSpeed, 0.05f);
                }
                if (!sprintState)
                {
                    speedTime -= deltaT;
                    if (speedTime < 0f)
                    {
                        eatSpeed(false, -1f);
                    }
                }
            }
            else
            {
                // After a boost, moveSpeed eases back and snaps to curMaxSpeed once within 0.001.
                if (speedRevertState && !beAttackedSpeedDown && !beAttackedStop)
                {
                    moveSpeed = Mathf.Lerp(moveSpeed, curMaxSpeed, 0.05f);
                    if (Mathf.Abs(moveSpeed - curMaxSpeed) < 0.001)
                    {
                        moveSpeed = curMaxSpeed;
                        speedRevertState = false;
                    }
                }
            }

            // The UI gets the fraction left and the rounded seconds: 2.6 s left shows (int)3.1 =
            // 3.
            if (shieldState)
            {
                shieldTime -= deltaT;
                UIGameForm.Instance.UpdateItemLastTime(GameConfig.ItemType.Shield, shieldTime / PlayerData.GetItemsAbility(3),
                    (int)(shieldTime + 0.5f));
                if (shieldTime < 0f)
                {
                    useShield(false);
                }
            }

            if (scoreTime > -deltaT)
            {
                scoreTime -= deltaT;
                if (scoreTime < 0f)
                {
                    scoreTime = -1f;
                    addScoreEff.gameObject.SetActive(false);
                }
            }

            if (magnetState)
            {
                magnetTime -= deltaT;
                UIGameForm.Instance.UpdateItemLastTime(GameConfig.ItemType.Magnet, magnetTime / PlayerData.GetItemsAbility(2),
                    (int)(magnetTime + 0.5f));
                if (magnetTime < 0f)
                {
                    useMagnet(false, -1f);
                }
            }

            if (doubleState)
            {
                doubleTime -= deltaT;
                UIGameForm.Instance.UpdateItemLastTime(GameConfig.ItemType.DoubleReward, doubleTime / PlayerData.GetItemsAbility(1),
                    (int)(doubleTime + 0.5f));
                if (doubleTime < 0f)
                {
                    useDouble(false);
                }
            }

            // Item sprints count down. Nitro sprints drain gas instead, and with car 3 fire a tank
            // bullet every tankAttackInterval (0.2 s).
            if (sprintState)
            {
                if (sprintOfTool)
                {
                    sprintTime -= deltaT;
                    UIGameForm.Instance.UpdateItemLastTime(GameConfig.ItemType.InvincibleSprint, sprintTime / PlayerData.GetItemsAbility(5),
                        (int)(sprintTime + 0.5f));
                    if (sprintTime < 0f)
                    {
                        useSprint(false, false, -1f);
                    }
                }
                else
                {
                    UIGameForm.Instance.UpdateGas(deNitroNum);
                    if (curTrialCarIdx == 3 || (curTrialCarIdx < 0 && Game.instance.curCarId == 3))
                    {
                        tankAttackTime += deltaT;
                        if (tankAttackTime > tankAttackInterval)
                        {
                            tankAttackTime = 0f;
                            tankAttack();
                        }
                    }
                }
            }

            if (hitTime > -deltaT)
            {
                hitTime -= deltaT;
                if (hitTime < 0f)
                {
                    hitTime = -1f;
                    hitBlockEffect.gameObject.SetActive(false);
                }
            }

            // The combo window closes after COMBO_TIME plus the endless bonus with no new
            // startCombo, since startCombo resets comboTime.
            if (comboState)
            {
                comboTime += deltaT;
                if (comboTime > Global.COMBO_TIME + extraComboTime)
                {
                    comboState = false;
                    comboTime = 0f;
                }
            }

            // A stunt lasts 2 s. In the first second physics is held still and the body rises 0.06
            // per step, capped at 4 (3 units at a 0.02 s step). After that it is pushed down until
            // it is below 0.1 or the timer runs out, and then lane changes unlock.
            if (stuntTime > -deltaT)
            {
                stuntTime -= deltaT;
                if (stuntTime > 1f)
                {
                    rigid.velocity = Global.VECTOR_ZERO;
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                    Vector3 pos = carBody.localPosition;
                    pos.y += 0.06f;
                    if (pos.y > 4f)
                    {
                        pos.y = 4f;
                    }
                    carBody.localPosition = pos;
                }
                else if (stuntTime < 0f)
                {
                    stuntTime = -1;
                    canChangeRoad = true;
                    trail.gameObject.SetActive(false);
                }
                else
                {
                    rigid.AddForce(Global.VECTOR_DOWN, ForceMode.VelocityChange);
                    if (carBody.localPosition.y < 0.1f)
                    {
                        stuntTime = -1;
                        canChangeRoad = true;
                        trail.gameObject.SetActive(false);
                    }
                }
            }

            // Extra downward velocity on every step shortens the jump. After 0.5 s a road hit
            // under the car lands it and unlocks lanes.
            if (jumpState)
            {
                rigid.AddForce(new Vector3(0f, Global.JUMP_DOWN_FORCE, 0f), ForceMode.VelocityChange);
                carBody.localEulerAngles = Global.VECTOR_ZERO;
                jumpTime += deltaT;
                if (jumpTime > 0.5f && isOnRoad())
                {
                    jumpTime = 0f;
                    jumpState = false;
                    canChangeRoad = true;
                    rigid.velocity = Global.VECTOR_ZERO;
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                    playAnim(ManAnimState.Drive);
                }
            }

            // The yaw follows the timer, 720 degrees times the time left, so the car spins two
            // full turns over the 1 s and ends facing forward.
            if (bananaTime > -deltaT)
            {
                bananaTime -= deltaT;
                Vector3 rot = Global.VECTOR_ZERO;
                rot.x = carBody.localEulerAngles.x;
                rot.y = bananaTime * 720f;
                carBody.localEulerAngles = rot;
                if (bananaTime < 0f)
                {
                    eatBanana(false);
                }
            }

            // Spring flight works like a jump with its own down force. Landing goes through
            // eatSpring(false).
            if (springState)
            {
                rigid.AddForce(new Vector3(0, springDownForce, 0), ForceMode.VelocityChange);
                carBody.localEulerAngles = Global.VECTOR_ZERO;
                springTime += deltaT;
                if (springTime > 0.5f && isOnRoad())
                {
                    eatSpring(false, 30f, -1f);
                    rigid.velocity = Global.VECTOR_ZERO;
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                    playAnim(ManAnimState.Drive);
                }
            }

            if (superSpringState)
            {
                // The speed is a fixed 42.5 world units per second: for a 850-unit spline the
                // fraction per second is 0.05.
                moveSpeed = 42.5f / curSplineLen;
                rigid.AddForce(new Vector3(0, superSpringDownForce, 0), ForceMode.VelocityChange);
                carBody.localEulerAngles = Global.VECTOR_ZERO;
                springTime += deltaT;
                if (springTime > 0.5f && isOnRoad())
                {
                    eatSuperSpring(false, 30f, -1f);
                    rigid.velocity = Global.VECTOR_ZERO;
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                    playAnim(ManAnimState.Drive);
                }
            }

            if (hideState)
            {
                hideTime -= deltaT;
                UIGameForm.Instance.UpdateItemLastTime(GameConfig.ItemType.Hiding, hideTime / PlayerData.GetItemsAbility(4),
                    (int)(hideTime + 0.5f));
                if (hideTime < 0f)
                {
                    eatHide(false);
                }
            }

            // A rocket moves at the same fixed world speed. After rocketTime runs out it ends
            // through useRocket(false).
            if (rocketState)
            {
                moveSpeed = 42.5f / curSplineLen;

                rocketTime -= deltaT;
                if (rocketTime < 0f)
                {
                    useRocket(false);
                }
            }

            // During a guide pause the speed falls linearly from car 0's base speed to zero over
            // 0.5 s and stays at zero, since no boost revert runs, until hideGuide restores
            // curMaxSpeed.
            if (guidePausing)
            {
                guidePauseTime -= deltaT;
                if (guidePauseTime < 0f)
                {
                    guidePausing = false;
                    guidePauseTime = 0f;
                    speedState = false;
                    speedRevertState = false;
                }
                moveSpeed = DTCarsData.Instance.GetSlineSpeed(0) * Global.NORMAL_ROAD_LEN / curSplineLen * guidePauseTime / 0.5f;
            }

            // Endless trial cars have a time limit. When it runs out, the swap back starts and
            // this step ends early.
            if (curTrialCarIdx > 0 && Game.gameMode == Game.GameMode.Endless)
            {
                trialCarTime -= deltaT;
                if (trialCarTime < 0f)
                {
                    readyRestoreTrialCar();
                    return;
                }
                UIGameForm.Instance.UpdateTestDriveTime((int)trialCarTime);
            }
        }

    /// <summary>
    /// 表演特技.
    /// </summary>
    /// <param name="type">特技类型.</param>
    public void showStunt(StuntType type)
    {
        // Stunts do not overlap: a new one is ignored while the current one is running.
        if (stuntTime > 0f)
        {
            return;
        }

        otherScore += 200f;
        trail.gameObject.SetActive(true);
        canChangeRoad = false;
        stuntTime = 2f;
        // Each stunt gives a 1.2 s magnet, or the default duration if a magnet is already running
        // longer (see useMagnet).
        useMagnet(true, 1.2f);
        UIGameForm.Instance.UpdateCombo(UIGameForm.ComboType.Stunt, false, 0);
        UIGameForm.Instance.PlaySpine(GameConfig.GameSpineType.Stunt, carBody.position);
        if (type == StuntType.Middle)
        {
            playAnim(ManAnimState.StuntMiddle);
        }
        else if (type == StuntType.Left)
        {
            playAnim(ManAnimState.StuntLeft);
            if (roadIdx > -1)
            {
                roadIdx--;
                roadPosX = roadWidth * roadIdx;
            }
        }
        else
        {
            playAnim(ManAnimState.StuntRight);
            if (roadIdx < 1)
            {
                roadIdx++;
                roadPosX = roadWidth * roadIdx;
            }
        }
        rigid.velocity = Global.VECTOR_ZERO;
        rigid.angularVelocity = Global.VECTOR_ZERO;
        // A boat in a nitro sprint stays in the middle lane even after a side stunt.
        if (sprintState && !sprintOfTool)
        {
            if (curTrialCarIdx == 4 || (curTrialCarIdx < 0 && Game.instance.curCarId == 4))
            {
                roadIdx = 0;
                roadPosX = roadWidth * roadIdx;
            }
        }
    }

    /// <summary>
    /// 展示汽车在动画，结束后开始驾驶.
    /// </summary>
    /// <param name="showAnim">true播放欢呼动画，false不播放.</param>
    /// <param name="time">时间</param>
    public void showStartCar(bool showAnim, float time = 1.2f)
    {
        if (showAnim)
        {
            playAnim(ManAnimState.Huanhu);
        }

        if (time > 0f)
        {
            // The car tweens to the origin, and physics turns on only when the tween completes. A
            // time of 0 or less places the car and turns physics on at once.
            GoTween tween = Go.to(trans, time, new GoTweenConfig().position(Global.VECTOR_ZERO));
            tween.setOnCompleteHandler((c) => {
                rigid.isKinematic = false;
                rigid.useGravity = true;
            });
        }
        else
        {
            trans.position = Global.VECTOR_ZERO;
            rigid.isKinematic = false;
            rigid.useGravity = true;
        }
    }

    /// <summary>
    /// 人动画事件到了触发.
    /// </summary>
    public void manAnimTrigger(ManAnimState state)
    {
        // Called with the state of the driver clip that just reached its event. Most cases hand
        // control back to Drive, unless the car is mid-jump.
        switch (state)
        {
            case ManAnimState.Huanhu:
                // Cheering at the finish leads to the victory screen. If a trial car that is still
                // locked was used, the game pauses and offers it first.
                if (showEnd)
                {
                    if (carTrialedIdx > 0 && PlayerData.IsCarLocked(carTrialedIdx))
                    {
                        UIGameForm.IsGamePause = true;
                        RecommendManager.TestDrive(carTrialedIdx, () => {
                            UIGameForm.Instance.ShowVictory();
                        });
                    }
                    else
                    {
                        UIGameForm.Instance.ShowVictory();
                    }
                }
                else
                {
                    playAnim(ManAnimState.Stop);
                }
                break;
            case ManAnimState.Jump:
                break;
            case ManAnimState.TurnLeft:
                if (curCarAnimState != ManAnimState.Jump)
                {
                    playAnim(ManAnimState.Drive);
                }
                break;
            case ManAnimState.TurnRight:
                if (curCarAnimState != ManAnimState.Jump)
                {
                    playAnim(ManAnimState.Drive);
                }
                break;
            case ManAnimState.Stop:
                if (curCarAnimState != ManAnimState.Jump)
                {
                    playAnim(ManAnimState.Drive);
                }
                break;
            case ManAnimState.Huitou:
                if (curCarAnimState != ManAnimState.Jump)
                {
                    playAnim(ManAnimState.Drive);
                }
                break;
            case ManAnimState.Chijing:
                if (curCarAnimState != ManAnimState.Jump)
                {
                    playAnim(ManAnimState.Drive);
                }
                break;
            // The stunt clips end the stunt before updateState's timer does, unlocking lanes and
            // hiding the trail.
            case ManAnimState.StuntMiddle:
                stuntTime = -1;
                canChangeRoad = true;
                playAnim(ManAnimState.Drive);
                trail.gameObject.SetActive(false);
                break;
            case ManAnimState.StuntLeft:
                stuntTime = -1;
                canChangeRoad = true;
                playAnim(ManAnimState.Drive);
                trail.gameObject.SetActive(false);
                break;
            case ManAnimState.StuntRight:
                stuntTime = -1;
                canChangeRoad = true;
                playAnim(ManAnimState.Drive);
                trail.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 连击.
    /// </summary>
    /// <param name="type">类型(触发类型，刹车、加速、好朋友等)</param>
    public void startCombo(UIGameForm.ComboType type)
    {
        if (UIGameForm.IsGamePause || completed || failed)
        {
            return;
        }
        // The combo count is _MaxCombo minus 9527, clamped to the last entry of the tables.
        // Example: with five entries, a count of 7 uses index 4. Gas added is the maximum gas
        // (MaxGasProgress minus 9527) times that entry, raised by the pet's nitro bonus.
        comboTime = 0f;
        int nextComboCount = UIGameForm.Instance._MaxCombo - 9527;
        if (nextComboCount >= Global.COMBO_NITRO.Length)
        {
            nextComboCount = Global.COMBO_NITRO.Length - 1;
        }
        UIGameForm.Instance.UpdateGas((UIGameForm.Instance.MaxGasProgress - 9527f) * (Global.COMBO_NITRO[nextComboCount] * (1f + Game.instance.petNitro)));
        int score = Global.COMBO_SCORE[nextComboCount];
        comboScore += score;
        UIGameForm.Instance.UpdateCombo(type, comboState, score, carBody.position);
        comboState = true;
    }

    /// <summary>
    /// 检测玩家身上的人、车的Render.
    /// </summary>
    void checkFlashMaterial(Transform obj)
    {
        // Walks the whole hierarchy except any subtree named "Trail". The three lists stay
        // index-aligned. sharedMaterial is used, so colour changes reach every renderer that
        // shares that material.
        if (!obj.name.Equals("Trail"))
        {
            Renderer render = obj.renderer;
            if (null != render)
            {
                Material mat = render.sharedMaterial;
                if (mat.HasProperty("_Color"))
                {
                    flashMaterials.Add(mat);
                    flashColors.Add(mat.GetColor("_Color"));
                    flashRender.Add(render);                                            
                } 
            }
            for (int i = obj.childCount - 1; i >= 0; --i)
            {
                checkFlashMaterial(obj.GetChild(i));
            }
        }
    }

    /// <summary>
    /// 跳跃.
    /// </summary>
    void jump()
    {
        // Jumps only from the road and only once at a time. The upward velocity change is
        // Global.JUMP_FORCE.
        if (jumpState || !isOnRoad() || UIGameForm.IsGamePause || failed)
        {
            return;
        }

        jumpTime = 0;
        jumpState = true;
        rigid.AddForce(new Vector3(0f, Global.JUMP_FORCE, 0f), ForceMode.VelocityChange);
        playAnim(ManAnimState.Jump);
    }

    /// <summary>
    /// 到了终点.
    /// </summary>
    public void gameComplete()
    {
        // At the finish the body is frozen, flattened to the track, then tweened 1.5 forward and
        // turned 180 degrees to face the camera. Cheering starts when the turn ends, and
        // manAnimTrigger shows the result.
        UIGameForm.Instance.PropRaceEnd(rankIdx);
        resetFlashMaterial();
        completed = true;
        effectObjs.SetActive(false);
        rigid.velocity = Global.VECTOR_ZERO;
        rigid.angularVelocity = Global.VECTOR_ZERO;
        rigid.isKinematic = true;
        carBody.localEulerAngles = Global.VECTOR_ZERO;
        Vector3 pos = carBody.localPosition;
        pos.y = 0f;
        carBody.localPosition = pos;
        Game.instance.showCompleteRandStar(4);
        Go.to(carBody, 0.5f, new GoTweenConfig().localPosition(new Vector3(carBody.localPosition.x, carBody.localPosition.y, 1.5f)));
        Go.to(carBody, 0.5f, new GoTweenConfig().localRotation(Quaternion.Euler(new Vector3(0f, 180f, 0f)))).setOnCompleteHandler((c) =>
        {
            playAnim(ManAnimState.Huanhu);
        });
    }

    public void bounceCar()
    {
        // After a side collision the car returns to the lane it came from. Lane changes are locked
        // for 0.2 s, and the delayed unlock is skipped if a stunt, banana or spring is holding the
        // lock.
        if (roadIdx != lastRoadIdx)
        {
            roadIdx = lastRoadIdx;
            roadPosX = roadIdx * roadWidth;
            canChangeRoad = false;
            Game.instance.shakeCam(Global.VECTOR_ONE * 0.2f, 0.2f);
            rigid.angularVelocity = Global.VECTOR_ZERO;

            DelayInvoke.delayDo(() =>
            {
                if (!canChangeRoad && stuntTime <= 0f && bananaTime <= 0f && !springState)
                {
                    canChangeRoad = true;
                }
            }, 0.2f);
        }
    }

    /// <summary>
    /// 设置是否吃到香蕉.
    /// </summary>
    public void eatBanana(bool eat)
    {
        // Sets the spin timer that updateState plays out, locking lanes for its length. Both paths
        // clear the yaw and keep the pitch.
        if (eat)
        {
            bananaTime = 1f;
            canChangeRoad = false;
            bananaEffect.gameObject.SetActive(true);
        }
        else
        {
            bananaTime = -1f;
            canChangeRoad = true;
            bananaEffect.gameObject.SetActive(false);
        }
        Vector3 rot = Global.VECTOR_ZERO;
        rot.x = carBody.localEulerAngles.x;
        carBody.localEulerAngles = rot;
    }

    /// <summary>
    /// 擦身而过，触发冲刺.
    /// </summary>
    public void brushPast()
    {
        // A pet with a nitro bonus reacts, then the car gets a timed sprint of brushPastTime, a
        // combo step and the nitro hint.
        if (Game.instance.petNitro > 0f && null != pet)
        {
            pet.doSkill();
        }

        useSprint(true, true, brushPastTime);
        startCombo(UIGameForm.ComboType.BrushPast);
        Game.instance.showNitroTip();
    }

    /// <summary>
    /// 设置隐身状态.
    /// </summary>
    /// <param name="eat">true为隐身，false不隐身.</param>
    public void eatHide(bool eat)
    {
        // Hiding replaces any blinking and fades the tracked materials to alpha 0.3 for item
        // ability 4's duration. Ending it blinks the car, shows a shock wave and checks crash
        // items around it.
        hideState = eat;
        shadowObj.SetActive(true);
        effectObjs.SetActive(true);
        resetFlashMaterial();
        if (eat)
        {
            if (flashState)
            {
                flashState = false;
                flashTime = -1f;
            }
            hideTime = PlayerData.GetItemsAbility(4);
            Color color;
            for (int i = flashMaterials.Count - 1; i >= 0; --i)
            {
                color = flashColors[i];
                color.a = 0.3f;
                flashColors[i] = color;
                flashMaterials[i].SetColor("_Color", color);
            }
            UIGameForm.Instance.ShowItemLastTime(GameConfig.ItemType.Hiding, (int)hideTime);
        }
        else
        {
            hideTime = -1f;
            flashCar(0);
            showShockWave();
            curScene.checkRangeCrashItem(-1f);
            UIGameForm.Instance.HideItemLastTime(GameConfig.ItemType.Hiding);
        }
    }

    /// <summary>
    /// 设置弹簧状态.
    /// </summary>
    /// <param name="eat">true表示进入弹簧状态，false恢复.</param>
    public void eatSpring(bool eat, float upForce = 30f, float downForce = -1f)
    {
        // A plane in nitro sprint loses the sprint first. The spring cancels any jump, locks
        // lanes, clears yaw and roll, and launches straight up with the given velocity change.
        // Landing is detected in updateState.
        if (eat)
        {
            if (sprintState && !sprintOfTool)
            {
                if (curTrialCarIdx == 6 || curTrialCarIdx == 7 || (curTrialCarIdx < 0 && (Game.instance.curCarId == 6 || Game.instance.curCarId == 7)))
                {
                    useSprint(false, false, -1f);
                }
            }
            otherScore += 200f;
            jumpState = false;
            jumpTime = 0;
            springState = true;
            canChangeRoad = false;
            springTime = 0;
            playAnim(ManAnimState.spring, ManAnimState.StuntMiddle);
            springDownForce = downForce;
            Vector3 rot = carBody.localEulerAngles;
            rot.y = 0f;
            rot.z = 0f;
            carBody.localEulerAngles = rot;
            rigid.velocity = Global.VECTOR_ZERO;
            rigid.angularVelocity = Global.VECTOR_ZERO;
            rigid.AddForce(new Vector3(0, upForce, 0), ForceMode.VelocityChange);
            UIGameForm.Instance.PlaySpine(GameConfig.GameSpineType.Fly, carBody.position);
        }
        else
        {
            springTime = -1;
            springState = false;
            canChangeRoad = true;
        }
    }

    /// <summary>
    /// 设置超级弹簧状态.
    /// </summary>
    /// <param name="eat">true表示超级弹簧状态，false恢复.</param>
    public void eatSuperSpring(bool eat, float upForce = 30f, float downForce = -1f)
    {
        // Like eatSpring but worth 500 points and with its own down force. updateState also holds
        // the fixed forward speed while it lasts, and ending it lets the speed ease back.
        if (eat)
        {
            if (sprintState && !sprintOfTool)
            {
                if (curTrialCarIdx == 6 || curTrialCarIdx == 7 || (curTrialCarIdx < 0 && (Game.instance.curCarId == 6 || Game.instance.curCarId == 7)))
                {
                    useSprint(false, false, -1f);
                }
            }
            otherScore += 500f;
            jumpState = false;
            jumpTime = 0;
            springState = false;
            canChangeRoad = false;
            superSpringState = true;
            springTime = 0;
            playAnim(ManAnimState.spring, ManAnimState.StuntMiddle);
            superSpringDownForce = downForce;
            Vector3 rot = carBody.localEulerAngles;
            rot.y = 0f;
            rot.z = 0f;
            carBody.localEulerAngles = rot;
            rigid.velocity = Global.VECTOR_ZERO;
            rigid.angularVelocity = Global.VECTOR_ZERO;
            rigid.AddForce(new Vector3(0, upForce, 0), ForceMode.VelocityChange);
            UIGameForm.Instance.PlaySpine(GameConfig.GameSpineType.SuperFly, carBody.position);
        }
        else
        {
            springTime = -1;
            superSpringState = false;
            canChangeRoad = true;
            speedRevertState = true;
        }
    }

    /// <summary>
    /// 是否在路道上.
    /// </summary>
    /// <returns><c>true</c>, if on road was ised, <c>false</c> otherwise.</returns>
    bool isOnRoad(float dis = 0.3f)
    {
        // The ray starts at the DetectRoad child and reaches dis (0.3 by default) straight down,
        // against the Road layer only.
        ray.origin = detectRoadObj.position;
        ray.direction = Global.VECTOR_DOWN;
        if (Physics.Raycast(ray, dis, roadLayerMask))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 转到了终点显示摄像机到指定的位置和旋转.
    /// </summary>
    public void showEndCam()
    {
        // Tweens the main camera to the scene's endCam local pose over 1 s. showEnd also blocks
        // jumps and the boost camera.
        showEnd = true;
        Go.killAllTweensWithTarget(Game.mainCam.transform);
        Go.to(Game.mainCam.transform, 1f, new GoTweenConfig().localPosition(Game.instance.endCam.localPosition));
        Go.to(Game.mainCam.transform, 1f, new GoTweenConfig().localRotation(Quaternion.Euler(Game.instance.endCam.localEulerAngles)));
    }

    /// <summary>
    /// 被冲击波冲击被弹开.
    /// </summary>
    public void eatBlow(Vector3 pos)
    {
        // A boat in nitro sprint ignores blasts. Otherwise the car is thrown to the far lane on
        // the side away from the blast, possibly across two lanes (from -1 to 1). Lanes are locked
        // for 0.2 s.
        if (sprintState && !sprintOfTool)
        {
            if (curTrialCarIdx == 4 || (curTrialCarIdx < 0 && Game.instance.curCarId == 4))
            {
                return;
            }
        }
        canChangeRoad = false;
        pos = trans.InverseTransformPoint(pos);
        if (pos.x < carBody.localPosition.x)
        {
            if (roadIdx < 1)
            {
                roadIdx = 1;
                roadPosX = roadIdx * roadWidth;
            }
        }
        else if (pos.x > carBody.localPosition.x)
        {
            if (roadIdx > -1)
            {
                roadIdx = -1;
                roadPosX = roadIdx * roadWidth;
            }
        }
        DelayInvoke.delayDo(() =>
        {
            if (!canChangeRoad && stuntTime <= 0f && bananaTime <= 0f && !springState)
            {
                canChangeRoad = true;
            }
        }, 0.2f);
    }

    /// <summary>
    /// 无尽模式加速.
    /// </summary>
    public void endlessSpeedUp()
    {
        // Up to five speed-ups count. Each raises curMaxSpeed by Game.instance.speedUpValue scaled
        // to the spline, within the maxSpeed cap.
        speedUpTimes++;
        if (speedUpTimes > 5)
        {
            speedUpTimes = 5;
        }
        updateInitSpeed();
        if (!speedState && !sprintState)
        {
            speedRevertState = true;
        }
    }

    void updateInitSpeed()
    {
        // Skipped during a rocket so that rocket values stay in place. Example: with car speed s,
        // a spline exactly NORMAL_ROAD_LEN long gives initSpeed s, and one twice as long gives s /
        // 2, keeping world speed equal.
        if (!rocketState)
        {
            initSpeed =  DTCarsData.Instance.GetSlineSpeed(curTrialCarIdx < 0 ? Game.instance.curCarId : curTrialCarIdx) * Global.NORMAL_ROAD_LEN / curSplineLen;
            curMaxSpeed = initSpeed + Game.instance.speedUpValue * Global.NORMAL_ROAD_LEN / curSplineLen * speedUpTimes;
            speedStateSpeed = Global.CAR_SPEED_STATE_INVERSE_RATIO / curSplineLen;
            if (curMaxSpeed > Game.instance.maxSpeed * Global.NORMAL_ROAD_LEN / curSplineLen)
            {
                curMaxSpeed = Game.instance.maxSpeed * Global.NORMAL_ROAD_LEN / curSplineLen;
            }
        }
    }

    /// <summary>
    /// 使用火箭道具.
    /// </summary>
    /// <param name="use">true开始使用，false结束.</param>
    public void useRocket(bool use)
    {
        // The white flash and the 10 s timer apply on both start and end. clearSomeState ends
        // sprint, boost, jump and springs without a shock wave. The car model and rocket model
        // swap visibility.
        GameUIMediator.ShowWhiteMask(0.2f, 0f, null, 0.2f, 0f, null);
        rocketTime = 10f;
        rocketState = use;
        innerCarBody.gameObject.SetActive(!use);
        rocketObj.SetActive(use);
        rigid.useGravity = !use;
        carBody.localEulerAngles = Global.VECTOR_ZERO;
        clearSomeState();
        if (use)
        {
            rigid.velocity = Global.VECTOR_ZERO;
            rigid.angularVelocity = Global.VECTOR_ZERO;
            playAnim(ManAnimState.Rocket);
        }
        else
        {
            // Leaving the rocket blinks the car, clears nearby crash items and recomputes the
            // speeds that were frozen while it flew.
            flashCar(0);
            showShockWave();
            curScene.checkRangeCrashItem(-1f);
            playAnim(ManAnimState.Drive);
            updateInitSpeed();
        }
    }

    /// <summary>
    /// 重置车的颜色.
    /// </summary>
    public void resetFlashMaterial()
	{
		// Restores full alpha on every tracked material and turns every tracked renderer back on.
		Color color;
        for (int i = flashMaterials.Count - 1; i >= 0; --i)
        {
            color = flashColors[i];
            color.a = 1f;
            flashColors[i] = color;
            flashMaterials[i].SetColor("_Color", color);
        }
        for (int i = flashRender.Count - 1; i >= 0; --i)
        {
            flashRender[i].enabled = true;
        }
	}

    /// <summary>
    /// 遇到boss.
    /// </summary>
    /// <param name="boss">boss脚本.</param>
    public void meetBoss(BaseBoss boss)
    {
        // The boss is kept so that a loud sprint end can also check its crash items.
        this.boss = boss;
        fightingBoss = true;
    }

    /// <summary>
    /// boss死亡.
    /// </summary>
    public void bossDie()
    {
        // The boss death camera and level completion only apply in level mode.
        if (Game.gameMode == Game.GameMode.Level)
        {
            // In level mode the car freezes, the level completes and the camera is attached to the
            // boss's CamPos child. In every mode the boss is released and marked as fought.
            bossDying = true;
            completed = true;
            Game.levelComplete = true;
            if (null != boss)
            {
                Game.mainCamTrans.parent = boss.trans.FindChild("CamPos");
                Go.killAllTweensWithTarget(Game.mainCamTrans);
                Game.mainCamTrans.localPosition = Global.VECTOR_ZERO;
            }
            Game.instance.shakeCam(new Vector3(0.2f, 0f, 0.2f), 3f);
        }
        boss = null;
        fightingBoss = false;
        bossFighted = true;
    }

    /// <summary>
    /// boss最后一滴血坚持一段时间再死的情况下boss调用该函数.
    /// </summary>
    public void bossLastBloodReadyDie()
    {
        // Starts the death camera early with a 0.95 s tween. completed is left for bossDie to set.
        if (null != boss && Game.gameMode == Game.GameMode.Level)
        {
            bossDying = true;
            Game.levelComplete = true;
            Game.mainCamTrans.parent = boss.trans.FindChild("CamPos");
            Go.killAllTweensWithTarget(Game.mainCamTrans);
            Go.to(Game.mainCamTrans, 0.95f, new GoTweenConfig().localPosition(Global.VECTOR_ZERO));
        }
    }

    /// <summary>
    /// 比赛开始.
    /// </summary>
    public void readyGo()
    {
        // The start-sprint bonus clears brushPastSprint, so its end after 10 s gives the loud
        // shock wave like an item sprint.
        isReady = true;
        if (Game.gameMode == Game.GameMode.Endless && Player.GetInstance().UseStartSprint)
        {
            useSprint(true, true, 10f);
            brushPastSprint = false;
        }
        if (Game.propRacing)
        {
            Game.instance.propNpcReadyGo();
        }
        else
        {
            if (null != NpcCar.instance)
            {
                NpcCar.instance.readyGo(true);
            }
        }
    }

    /// <summary>
    /// 在无尽模式中由于选大关导致改变当前场景
    /// </summary>
    /// <param name="scene">当前场景.</param>
    public void changeEndlessBigScene(float passedTime, Scene scene)
    {
        // passedTime is set before init so that the revive path keeps it. The scene fields are
        // assigned after init, since the revive path does not set them. moveCar runs once to place
        // the car, then the camera is snapped behind it and camFollow runs once.
        rigid.isKinematic = false;
        this.passedTime = passedTime;
		init(scene, true, false);
        curScene = scene;
        curSpline = curScene.spline;
        curSplineLen = curSpline.Length;
        updateInitSpeed();
        
        moveCar();
        carBody.localEulerAngles = Global.VECTOR_ZERO;
        carBody.localPosition = Global.VECTOR_ZERO;
        rigid.angularVelocity = Global.VECTOR_ZERO;
        rigid.velocity = Global.VECTOR_ZERO;
        rigid.AddForce(Global.VECTOR_DOWN, ForceMode.VelocityChange);
        Vector3 camDir = Game.instance.camDir;
        Quaternion camRotation = Quaternion.Euler(camDir);
        camDir = carBody.position - camRotation * Vector3.forward * camDis;
        camDir.y = carBody.position.y + camH;
        Game.mainCamTrans.position = camDir;
        Game.mainCamTrans.rotation = camRotation;
        camFollow();
    }

    public void readyChangeEndlessBigScene() {
        // Prepares a scene move: states are cleared quietly, and the body is lifted 2 units and
        // frozen until changeEndlessBigScene turns physics back on.
        clearSomeState();
        carBody.localEulerAngles = Global.VECTOR_ZERO;
        Vector3 pos = carBody.localPosition;
        pos.y = 2f;
        carBody.localPosition = pos;
        rigid.angularVelocity = Global.VECTOR_ZERO;
        rigid.velocity = Global.VECTOR_ZERO;
        rigid.isKinematic = true;
    }

    /// <summary>
    /// 获取车道的索引，0中间；-1左边；1右边.
    /// </summary>
    /// <returns>车道索引.</returns>
    public int getCurRoadIdx()
    {
        return roadIdx;
    }

    /// <summary>
    /// 获取玩家所在场景.
    /// </summary>
    /// <returns>玩家所在场景.</returns>
    public Scene getCurScene()
    {
        return curScene;
    }

    /// <summary>
    /// 获取玩家的已经经过的时间.
    /// </summary>
    /// <returns>已经经过的时间.</returns>
    public float getPassedTime()
    {
        return passedTime;
    }

    /// <summary>
    /// 获取轨道长度.
    /// </summary>
    /// <returns>轨道长度.</returns>
    public float getCurSplineLen()
    {
        return curSplineLen;
    }

    /// <summary>
    /// 获取轨道.
    /// </summary>
    /// <returns>轨道.</returns>
    public Spline getCurSpline()
    {
        return curSpline;
    }

    /// <summary>
    /// 获取当前轨道剩余长度.
    /// </summary>
    /// <returns>当前轨道剩余长度.</returns>
    public float getCurSceneLeftLen()
    {
        // Example: a 300-unit spline at passedTime 0.25 has 225 units left.
        return curSplineLen * (1f - passedTime);
    }

    /// <summary>
    /// 显示手把手教学新手引导.
    /// </summary>
    public void showGuide()
    {
        // The slow-down to a stop runs in updateState. The panel appears only when a guide id is
        // set.
        guidePausing = true;
        guidePauseTime = 0.5f;
        if (GuideItem.curGuideId != -1)
        {
            UIGameForm.Instance.ShowGuide(GuideItem.curGuideId);
        }
    }

    /// <summary>
    /// 隐藏手把手教学新手引导.
    /// </summary>
    private void hideGuide()
    {
        // Closing a guide opens a combo window, marks the guide as ended and restores cruising
        // speed.
        comboTime = 0f;
        comboState = true;
        GuideItem.curGuideType = GuideItem.GuideType.End;
        if (GuideItem.curGuideId != -1)
        {
            UIGameForm.Instance.HideGuide(GuideItem.curGuideId);
        }
        moveSpeed = curMaxSpeed;
    }

    /// <summary>
    /// 显示冲击波效果.
    /// </summary>
    void showShockWave()
    {
        // The wave is visible for 0.45 s.
        shockWaveEffect.gameObject.SetActive(true);
        DelayInvoke.delayDo(() =>
        {
            shockWaveEffect.gameObject.SetActive(false);
        }, 0.45f);
    }

    /// <summary>
    /// 根据里程计算分数.
    /// </summary>
    /// <returns>由里程得到的分数.</returns>
    private float getDisScore()
    {
        // Also updates state. In endless mode, passing nextTipDis shows the distance rounded down
        // to thousands (2345 shows 2000), and the next banner is that value plus the next
        // Global.TIP_DIS entry, cycling through the list.
        float distance = Game.distance + curSplineDis;
        if (Game.GameMode.Endless == Game.gameMode && ((int)distance) >= nextTipDis)
        {
            int realDis = 1000 * ((int)distance / 1000);
            UIGameForm.Instance.ShowDistance(realDis);
            ++nextTipIdx;
            if (nextTipIdx >= Global.TIP_DIS.Length)
            {
                nextTipIdx = 0;
            }
            nextTipDis = realDis + Global.TIP_DIS[nextTipIdx];
        }
        float score = 0f;
        float oldDistanceHave = 0f;
        // Each finished stage adds its STAGE_DISTANCE entry times its multiplier. Example with
        // [1000, 3000]: at 1500 the stage moves to 1, 1000 is banked, and the 500 beyond the
        // boundary counts double, giving 2000.
        for (int i = 0; i < disStage; ++i)
        {
            oldDistanceHave += Global.STAGE_DISTANCE[i] * (i + 1);
        }
        // At most one stage advances per call, and the last entry is never passed.
        if (distance > Global.STAGE_DISTANCE[disStage] && disStage < Global.STAGE_DISTANCE.Length - 1)
        {
            oldDistanceHave += Global.STAGE_DISTANCE[disStage] * (disStage + 1);
            ++disStage;
        }
        if (disStage > 0)
        {
            distance -= Global.STAGE_DISTANCE[disStage - 1];
            if (distance < 0f)
            {
                distance = 0f;
            }
        }
        score = oldDistanceHave + distance * (disStage + 1);
        return score;
    }

    /// <summary>
    /// 清除一些状态.
    /// </summary>
    private void clearSomeState()
    {
        // brushPastSprint is set before useSprint(false) so that ending the sprint skips the
        // blink, shock wave and crash check. The springs end through their own methods so that
        // lanes unlock.
        flashState = false;
        resetFlashMaterial();
        brushPastSprint = true;
        useSprint(false, false, -1f);
        eatSpeed(false, -1f);
        jumpState = false;
        eatSpring(false, 30f, -1f);
        eatSuperSpring(false, 30f, -1f);
    }

    /// <summary>
    /// 宠物技能.
    /// </summary>
    /// <param name="skill">宠物技能类型.</param>
    public void usePetSkill(PetsData.PetSkill skill)
    {
        // The pet plays its skill effect, then the skill grants the same effect as the matching
        // item, using default durations.
        if (null != pet)
        {
            pet.doSkill();
        }

        switch (skill)
        {
            case PetsData.PetSkill.DoubleRward:
                useDouble(true);
                break;
            case PetsData.PetSkill.Magnet:
                useMagnet(true, -1);
                break;
            case PetsData.PetSkill.Sheild:
                useShield(true);
                break;
            case PetsData.PetSkill.Sprit:
                useSprint(true, true, -1);
                break;
            default: break;
        }
    }

    /// <summary>
    /// 更新摄像机跟随的对象.
    /// </summary>
    public void updateCamFollowObj(Transform obj)
    {
        camFollowObj = obj;
    }

    /// <summary>
    /// 显示吃到道具的效果.
    /// </summary>
    public void showEatToolEf()
    {
        // The pickup effect is visible for 0.7 s.
        eatToolEffect.gameObject.SetActive(true);
        DelayInvoke.delayDo(() =>
        {
            eatToolEffect.gameObject.SetActive(false);
        }, 0.7f);
    }

    /// <summary>
    /// 获取初始速度.
    /// </summary>
    /// <returns>初始速度.</returns>
    public float getInitSpeed()
    {
        return initSpeed;
    }

    /// <summary>
    /// 吃到道具.
    /// </summary>
    /// <param name="type">吃到道具类型.</param>
    public void eatProp(Item.ItemType type)
    {
        // A random prop box stores a prop chosen by the car's rank for useProp. A banana hit is
        // absorbed by a shield; otherwise the car spins two turns over 0.7 s and runs at 40% speed
        // for 1 s.
        if (type == Item.ItemType.RandProp)
        {
            showEatToolEf();
            curPropType = Game.instance.getRandPropType(rankIdx, NpcCar.NpcIQ.None);
            UIGameForm.Instance.ShowProp();
        }
        else if (type == Item.ItemType.Banana)
        {
            Go.killAllTweensWithTarget(carBody);
            if (shieldState)
            {
                useShield(false);
            }
            else
            {
                carBody.localEulerAngles = Global.VECTOR_ZERO;
                Vector3 rot = Global.VECTOR_ZERO;
                rot.y = 720f;
                carAnim.Stop();
                Go.to(carBody, 0.7f, new GoTweenConfig().localEulerAngles(rot)).setOnCompleteHandler((c) =>
                {
                    carBody.localEulerAngles = Global.VECTOR_ZERO;
                });
                beAttackedSpeedDown = true;
                eatSpeed(false, -1);
                moveSpeed = curMaxSpeed * 0.4f;
                DelayInvoke.delayDo(() =>
                {
                    beAttackedSpeedDown = false;
                    speedRevertState = true;
                }, 1f);
            }
        }
        else if (type == Item.ItemType.Missile)
        {
            // A missile hit removes the tracking missile from its scene, or recycles it when it
            // has no scene, and then explodes. Without a shield the car is lifted 2 units and
            // flipped once over 1 s, and all movement stops for 1 s.
            if (null != trackMissile)
            {
                if (null != trackMissile.getCurScene())
                {
                    trackMissile.getCurScene().removeItem(trackMissile, true, false);
                }
                else
                {
                    Game.instance.recycleItem(trackMissile);
                }
                trackMissile = null;
            }
            Go.killAllTweensWithTarget(carBody);
            aimArrowPos.gameObject.SetActive(false);
            Game.instance.showBombEf(carBody.position, 0.5f);
            if (shieldState)
            {
                useShield(false);
            }
            else
            {
                carBody.localEulerAngles = Global.VECTOR_ZERO;
                Vector3 rot = carBody.localPosition;
                rot.y = 2f;
                carAnim.Stop();
                Go.to(carBody, 0.7f, new GoTweenConfig().localPosition(rot)).setOnCompleteHandler((c) =>
                {
                    carBody.localEulerAngles = Global.VECTOR_ZERO;
                });
                rot = Global.VECTOR_ZERO;
                rot.x = 360f;
                Go.to(carBody, 1f, new GoTweenConfig().localEulerAngles(rot));
                beAttackedStop = true;
                eatSpeed(false, -1f);
                speedRevertState = false;
                DelayInvoke.delayDo(() =>
                {
                    beAttackedStop = false;
                    speedRevertState = true;
                }, 1f);
            }
        }
    }

    /// <summary>
    /// 获取排名.
    /// </summary>
    public int getRankIdx()
    {
        return rankIdx;
    }

    /// <summary>
    /// 玩家排名.
    /// </summary>
    public void updateRankIdx(int idx)
    {
        rankIdx = idx;
    }

    /// <summary>
    /// 使用道具.
    /// </summary>
    public void useProp()
    {
        switch (curPropType)
        {
            case Game.PropType.Banana:
                // The banana is dropped 1.5 behind the body and 0.3 above the track, in track
                // coordinates, so it lands in the car's current lane.
                Item banana = Game.instance.getItem("Banana");
                banana.isDynamic = true;
                banana.updateScene(curScene);
                banana.reset();
                Vector3 pos = carBody.localPosition;
                pos.z -= 1.5f;
                pos.y = 0.3f;
                banana.transform.position = trans.TransformPoint(pos);
                break;
            case Game.PropType.Missile:
                // The missile rides on the launcher for 0.3 s, then joins the next scene if the
                // car is past 70% of this one and the next is active, otherwise this one. It then
                // aims at the car ahead.
                Item missile = Game.instance.getItem("Missile");
                missile.transform.parent = missilePos;
                missile.transform.localPosition = Global.VECTOR_ZERO;
                missile.transform.localEulerAngles = Global.VECTOR_ZERO;
                missile.transform.localScale = Global.VECTOR_ONE;
                missile.isDynamic = true;
                Game.instance.usePropToFrontEnemy(rankIdx, curPropType, missile);
                DelayInvoke.delayDo(() =>
                {
                    if (passedTime > 0.7f && null != curScene.nextScene &&
                        curScene.nextScene.gameObject.activeSelf)
                    {
                        missile.updateScene(curScene.nextScene);
                    }
                    else
                    {
                        missile.updateScene(curScene);
                    }
                    missile.reset();
                    missile.transform.parent = null;
                    missile.updateAimTarget(Game.instance.getFrontCarBody(rankIdx));
                }, 0.3f);
                break;
            case Game.PropType.Shield:
                useShield(true);
                break;
            case Game.PropType.Speed:
                eatSpeed(true, 2f);
                break;
            case Game.PropType.UFO:
                Game.instance.usePropToFirstEnemy(rankIdx, curPropType, null);
                break;
            default: break;
        }
        // The held prop is used up whatever its type.
        curPropType = Game.PropType.None;
    }

    /// <summary>
    /// 使用道具在玩家身上的效果.
    /// </summary>
    public void enemyUseProp(Game.PropType type, Item missile)
    {
        // A UFO slows the car to 20% and shows a UFO model for 1 s. The model is taken from the
        // pool only once and stays parented under ufoPos.
        if (type == Game.PropType.UFO)
        {
            beAttackedSpeedDown = true;
            eatSpeed(false, -1f);
            moveSpeed = curMaxSpeed * 0.2f;
            ufoPos.gameObject.SetActive(true);
            if (ufoPos.childCount < 1)
            {
                Transform ufo = Game.instance.getTrans("UFO", "Props/");
                ufo.gameObject.SetActive(true);
                ufo.parent = ufoPos;
                ufo.localPosition = Global.VECTOR_ZERO;
                ufo.localScale = Global.VECTOR_ONE;
            }
            DelayInvoke.delayDo(() =>
            {
                beAttackedSpeedDown = false;
                ufoPos.gameObject.SetActive(false);
                speedRevertState = true;
            }, 1f);
        }
        else if (type == Game.PropType.Missile)
        {
            // A missile aimed at this car is remembered so that scene changes and the hit can
            // handle it. The warning arrow shows for 2.5 s.
            trackMissile = missile;
            aimArrowPos.gameObject.SetActive(true);
            if (aimArrowPos.childCount < 1)
            {
                Transform aimArrow = Game.instance.getTrans("AimArrow", "Props/");
                aimArrow.gameObject.SetActive(true);
                aimArrow.parent = aimArrowPos;
                aimArrow.localPosition = Global.VECTOR_ZERO;
                aimArrow.localScale = Global.VECTOR_ONE;
                aimArrow.localEulerAngles = Global.VECTOR_ZERO;
            }
            DelayInvoke.delayDo(() =>
            {
                aimArrowPos.gameObject.SetActive(false);
            }, 2.5f);
        }
        
    }

    /// <summary>
    /// 试车成功.
    /// </summary>
    public void trialCar(int carIdx, Transform trialCarObj)
    {
        // In endless mode only one trial per run is allowed. Life is changed to the trial car's
        // Life, compared with GameLife minus 9527: a gain is added at once, a loss is removed one
        // point at a time. Sprint time and maximum gas follow the trial car.
        if (carTrialedIdx > 0 && Game.gameMode == Game.GameMode.Endless)
        {
            return;
        }

        if (null != trialCarObj.FindChild("Effect"))
        {
            Destroy(trialCarObj.FindChild("Effect").gameObject);
        }
        rigid.velocity = Global.VECTOR_ZERO;
        rigid.angularVelocity = Global.VECTOR_ZERO;
        Go.killAllTweensWithTarget(carBody);
        Go.to(carBody, 0.3f, new GoTweenConfig().scale(carBodyOriginScale));
        Player.ChoseCarId = carIdx;
        carTrialedIdx = carIdx;
        curTrialCarIdx = carIdx;
        updateInitSpeed();
        UIGameForm.Instance.ShowTestDriveInfo();

        beforeTrialCarLife = UIGameForm.Instance.GameLife;
        int lifeDiff = DTCarsData.Instance.carsData[carIdx].Life - (beforeTrialCarLife - 9527);
        if (lifeDiff > 0)
        {
            UIGameForm.Instance.UpdateLife(lifeDiff);
        }
        else
        {
            for (int i = Mathf.Abs(lifeDiff); i > 0; --i)
            {
                UIGameForm.Instance.UpdateLife(-1);
            }
        }
        trialCarTime = Global.MAX_TRIAL_CAR_TIME;

        brushPastTime = DTCarsData.Instance.GetAbility(carIdx, DTCarsData.CarsAbility.SprintTime);
        UIGameForm.Instance.MaxGasProgress = DTCarsData.Instance.GetAbility(carIdx, DTCarsData.CarsAbility.Gas) + 9527f;

        // The model swap happens inside the white flash. The trial model loses its collider and
        // rigidbody, becomes the body's model with its own shadow and animation, the flash lists
        // are rebuilt, and the gas is filled to the new maximum.
        GameUIMediator.ShowWhiteMask(0.2f, 0f, () =>
        {
            trialCarTime = Global.MAX_TRIAL_CAR_TIME;
            carAnim.Stop();
            resetFlashMaterial();
            shadowObj.SetActive(false);
            innerCarBody.gameObject.SetActive(false);
            Destroy(trialCarObj.GetComponent<BoxCollider>());
            Destroy(trialCarObj.GetComponent<Rigidbody>());
            trialCarObj.parent = carBody;
            trialCarObj.localScale = Global.VECTOR_ONE;
            trialCarObj.localEulerAngles = Global.VECTOR_ZERO;
            trialCarObj.localPosition = Global.VECTOR_ZERO;
            trialCarObj.gameObject.SetActive(true);
            innerCarBody = trialCarObj;
            shadowObj = trialCarObj.FindChild("TrialShadow").gameObject;
            shadowObj.transform.parent = carBody;
            carAnim = trialCarObj.GetComponent<Animation>();
            carAnim.Stop();
            carAnim[ManAnimState.Jump.ToString()].speed = 1.2f;
            carAnim[ManAnimState.TurnLeft.ToString()].speed = 2f;
            carAnim[ManAnimState.TurnRight.ToString()].speed = 2f;
            flashMaterials.Clear();
            flashColors.Clear();
            flashRender.Clear();
            checkFlashMaterial(manAnim.transform.parent);
            checkFlashMaterial(trialCarObj);
            resetFlashMaterial();
            trialCarObj.gameObject.SetActive(!rocketState);
            UIGameForm.Instance.UpdateGas(UIGameForm.Instance.MaxGasProgress - 9527f);
        }, 0.2f, 0f);
    }

    /// <summary>
    /// A trial car that is still locked pauses the game and offers it first, and the swap back
    /// waits for the offer's callback.
    /// </summary>
    void readyRestoreTrialCar()
    {
        rigid.velocity = Global.VECTOR_ZERO;
        rigid.angularVelocity = Global.VECTOR_ZERO;
        if (PlayerData.IsCarLocked(curTrialCarIdx))
        {
            if (Game.gameMode == Game.GameMode.Endless)
            {
                UIGameForm.Instance.ShowTestDriveButt();
            }
            UIGameForm.IsGamePause = true;
            int carIdx = curTrialCarIdx;
            RecommendManager.TestDrive(carIdx, () => {
                UIGameForm.IsGamePause = false;
                restoreTrialCar();
            });
        }
        else
        {
            restoreTrialCar();
        }
    }

    void restoreTrialCar()
    {
        // The boat check runs while curTrialCarIdx still holds the trial car. It is reset before
        // updateInitSpeed so that speeds follow the owned car again, and life is brought back to
        // its value before the trial.
        Player.ChoseCarId = Game.instance.curCarId;
        if (curTrialCarIdx == 4 || (curTrialCarIdx < 0 && Game.instance.curCarId == 4))
        {
            Go.killAllTweensWithTarget(carBody);
            Go.to(carBody, 0.5f, new GoTweenConfig().scale(carBodyOriginScale));
        }
        curTrialCarIdx = -1;
        updateInitSpeed();
        int lifeDiff = beforeTrialCarLife - UIGameForm.Instance.GameLife;
        if (lifeDiff > 0)
        {
            UIGameForm.Instance.UpdateLife(lifeDiff);
        }
        else
        {
            for (int i = Mathf.Abs(lifeDiff); i > 0; --i)
            {
                UIGameForm.Instance.UpdateLife(-1);
            }
        }
        UIGameForm.Instance.HideTestDriveInfo();
        trialCarTime = Global.MAX_TRIAL_CAR_TIME;
        brushPastTime = DTCarsData.Instance.GetAbility(Game.instance.curCarId, DTCarsData.CarsAbility.SprintTime);
        UIGameForm.Instance.MaxGasProgress = DTCarsData.Instance.GetAbility(Game.instance.curCarId, DTCarsData.CarsAbility.Gas) + 9527f;
        flashCar(0);
        // Inside the white flash the trial model and its shadow are destroyed, the original model,
        // shadow and animation come back, and the flash lists are rebuilt from them.
        GameUIMediator.ShowWhiteMask(0.2f, 0f, () => {
            carAnim.Stop();
            resetFlashMaterial();
            shadowObj.SetActive(false);
            innerCarBody.gameObject.SetActive(false);
            Destroy(shadowObj);
            Destroy(innerCarBody.gameObject);
            shadowObj = carBody.FindChild("Shadow").gameObject;
            shadowObj.SetActive(true);
            innerCarBody = realInnerCarBody;
            if (!rocketState)
            {
                innerCarBody.gameObject.SetActive(true);
            }
            carAnim = carBody.GetComponent<Animation>();
            carAnim.Stop();
            carAnim[ManAnimState.Jump.ToString()].speed = 1.2f;
            carAnim[ManAnimState.TurnLeft.ToString()].speed = 2f;
            carAnim[ManAnimState.TurnRight.ToString()].speed = 2f;
            flashMaterials.Clear();
            flashColors.Clear();
            flashRender.Clear();
            checkFlashMaterial(manAnim.transform.parent);
            checkFlashMaterial(innerCarBody);
        }, 0.2f);
    }

    void tankAttack()
    {
        // Takes a pooled bullet and fires it from the tank muzzle point with a sound. Nothing
        // happens if the pool returns nothing usable.
        Transform trans = Game.instance.getTrans("TankBullet", "Props/");
        if(null != trans)
        {
            TankBullet bullet = trans.GetComponent<TankBullet>();
            if(null != bullet)
            {
                AudioPlayer.instance.playSound(Global.GameSound.坦克射击.ToString());
                bullet.reset(tankBulletPos);
            }
        }
    }

    /// <summary>
    /// 飞机攻击什么东西.
    /// </summary>
    /// <param name="targetObj">目标对象.</param>
    public void planeAttack(Transform targetObj)
    {
        // Takes a pooled plane bullet and fires it from planeBulletPos at the given target.
        // Nothing happens if the pool returns nothing usable.
        Transform trans = Game.instance.getTrans("PlaneBullet", "Props/");
        if(null != trans)
        {
            PlaneBullet bullet = trans.GetComponent<PlaneBullet>();
            if(null != bullet)
            {
                bullet.reset(planeBulletPos, targetObj);
            }
        }
    }

    /// <summary>
    /// 获取ufo子弹位置.
    /// </summary>
    public Vector3 getUFOBulletPos()
    {
        return ufoBullet.position;
    }
}
