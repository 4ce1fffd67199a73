using UnityEngine;
using System.Collections.Generic;

///
/// NpcCar.
/// 电脑控制的车：追逐任务中要追上的车，或道具赛中的对手.
///
public class NpcCar : MonoBehaviour
{
    [HideInInspector]
    public Transform carBody;                                   //车的主体

    //private
    private Transform trans;                                    //Transform组件
    private Scene curScene;                                     //当前所在场景
    private Spline curSpline;                                   //场景的轨道
    private float curSplineLen;                                 //轨道长度
    /// <summary>
    /// A fraction of the current segment's spline. It is held at or below 0.997 so the car never
    /// reaches the very end.
    /// </summary>
    private float passedTime;                                   //沿轨道经过的时间(0..1)
    private int roadIdx = 0;                                    //车道的索引，0中间；-1左边；1右边
    private float roadPosX = 0f;                                //根据车道在x轴的位置
    private int rankIdx = 1;                                    //道具赛的排名
    private NpcIQ npcIQ = NpcIQ.Hard;                           //智商，决定道具的选择
    private bool isReady = false;                               //比赛已开始
    private bool catchMode = false;                             //true要被追上的车，false道具赛对手
    private Game.PropType curPropType = Game.PropType.None;     //当前道具
    private float propTime;                                     //取得或使用道具的倒计时
    private float speedTime = -1f;                              //加速
    private float slowTime = -1f;                               //被减速(香蕉、UFO)
    private float slowRate = 1f;                                //被减速时的速度比率
    private float stopTime = -1f;                               //被导弹打中而停住
    private float shieldTime = -1f;                             //护盾
    private Item trackMissile;                                  //追踪本车的导弹
    private float updateUITime = 0f;                            //更新追逐进度的间隔时间

    /// <summary>
    /// Every Awake overwrites this, so after several cars are created it points to the last one.
    /// </summary>
    public static NpcCar instance = null;                       //要被追上的车(道具赛中为null)
    public static int createIdx = 0;                            //创建的计数
    public static float playerDisZ = 0f;                        //要被追上的车领先玩家的距离
    public static List<NpcCar> cars = new List<NpcCar>();       //所有NPC车，香蕉用来检查碰撞

    /// <summary>
    /// 智商，与关卡数据的npciq对应.
    /// </summary>
    public enum NpcIQ
    {
        None = 0,
        Easy = 1,
        Hard = 2,
    }

    /// <summary>
    /// 获取节点并登记；道具赛创建后由Game把instance清空.
    /// </summary>
    void Awake()
    {
        // Each new car claims instance. Game clears it after a prop race, and OnDestroy clears it
        // only if it still points to this car.
        instance = this;
        trans = transform;
        carBody = trans.Find(Global.NPC_NAME);
        ++createIdx;
        // createIdx makes each name unique, for example NPC_NAME followed by 3 for the third car.
        trans.name = Global.NPC_NAME + createIdx;
        cars.Add(this);
        playerDisZ = Game.npcMaxDis;
    }

    /// <summary>
    /// 放到玩家所在场景的起点.
    /// </summary>
    void Start()
    {
        updateScene(PlayerCar.instance.getCurScene());
        // The car to catch starts npcMaxDis ahead; prop-race rivals start beside the player.
        passedTime = this == instance ? Mathf.Min(Game.npcMaxDis / curSplineLen, 0.997f) : 0f;
        Vector3 pos = carBody.localPosition;
        // Set directly because moveCar(0f) lerps with a factor of 0 and would leave x where it is.
        pos.x = roadPosX;
        carBody.localPosition = pos;
        moveCar(0f);
    }

    void OnDestroy()
    {
        cars.Remove(this);
        if (instance == this)
        {
            instance = null;
        }
    }

    void FixedUpdate()
    {
        if (UIGameForm.IsGamePause || PlayerCar.completed || PlayerCar.failed || !isReady || Game.changingScene)
        {
            return;
        }
        float deltaT = Time.fixedDeltaTime;
        PlayerCar car = PlayerCar.instance;
        float dis = getDisToPlayer();
        // The player's base speed in world units a second (its spline speed times 250); the
        // level's npc values adjust it.
        float speed = car.getInitSpeed() * car.getCurSplineLen();
        if (catchMode)
        {
            if (Game.distance + PlayerCar.curSplineDis < Game.npcKeepDis)
            {
                // Until the player has driven npcKeepDis, the car runs off when the player comes
                // within npcMinDis, and waits when it is more than npcMaxDis ahead.
                if (dis < Game.npcMinDis)
                {
                    speed += Game.npcLeave;
                }
                else if (dis > Game.npcMaxDis)
                {
                    speed *= Game.npcSlowDown;
                }
            }
            else
            {
                // After that it slows down, so the player can catch it.
                speed *= Game.npcSlowDown;
            }
        }
        else
        {
            // A rival stays within npcMaxDis of the player, ahead or behind.
            if (dis > Game.npcMaxDis)
            {
                speed *= Game.npcSlowDown;
            }
            else if (dis < -Game.npcMaxDis)
            {
                speed += Game.npcLeave;
            }
            checkProp(deltaT);
        }

        if (stopTime > 0f)
        {
            stopTime -= deltaT;
            speed = 0f;
        }
        else if (slowTime > 0f)
        {
            slowTime -= deltaT;
            speed *= slowRate;
        }
        if (speedTime > 0f)
        {
            speedTime -= deltaT;
            // The same boost as the player's speed state: 10 units a second.
            speed += Global.CAR_SPEED_STATE_INVERSE_RATIO;
        }
        if (shieldTime > 0f)
        {
            shieldTime -= deltaT;
        }

        // Converts world speed to a spline fraction. Speed 20 over a 0.02 step on a 400 spline
        // adds 0.001.
        passedTime += speed * deltaT / curSplineLen;
        if (passedTime > 0.997f)
        {
            // At the last chained segment the car waits at its end.
            if (null != curScene.nextScene)
            {
                updateScene(curScene.nextScene);
                passedTime = 0f;
            }
            else
            {
                passedTime = 0.997f;
            }
        }
        moveCar(deltaT);
        checkMissile();

        if (catchMode)
        {
            // Zero once the player is level or ahead, so the UI never shows a negative lead.
            playerDisZ = dis > 0f ? dis : 0f;
            UIGameForm.Instance.UpdateNpcCarDistance(playerDisZ, carBody.position);
            if (dis < 1f)
            {
                // Clearing isReady stops all further updates after the catch, so the catch UI runs
                // once.
                isReady = false;
                UIGameForm.Instance.HideNpcCarDistance();
                UIGameForm.Instance.CatchNPCCar();
                UIGameForm.Instance.UpdateEnemyDis();
                return;
            }
            updateUITime -= deltaT;
            if (updateUITime < 0f)
            {
                // The enemy distance UI is refreshed every 0.2 s and not every step.
                updateUITime = 0.2f;
                UIGameForm.Instance.UpdateEnemyDis();
            }
        }
    }

    /// <summary>
    /// 沿着轨道放置车.
    /// </summary>
    void moveCar(float deltaT)
    {
        float time = Game.WrapValue(passedTime, 0f, 1f, WrapMode.Clamp);
        trans.rotation = curSpline.GetOrientationOnSpline(time);
        Vector3 pos = trans.eulerAngles;
        // Drops the spline's roll so the car stays level on banked track.
        pos.z = 0f;
        trans.eulerAngles = pos;
        trans.position = curSpline.GetPositionOnSpline(time);

        pos = carBody.localPosition;
        pos.x = Mathf.Lerp(pos.x, roadPosX, deltaT * Game.instance.carMoveXSpeed);
        carBody.localPosition = pos;
    }

    /// <summary>
    /// 领先玩家的距离(落后为负).
    /// </summary>
    private float getDisToPlayer()
    {
        PlayerCar car = PlayerCar.instance;
        Scene scene = car.getCurScene();
        if (scene == curScene)
        {
            // Same segment: the difference in fractions times the shared length.
            return (passedTime - car.getPassedTime()) * curSplineLen;
        }
        if (scene.nextScene == curScene)
        {
            // The player is one segment behind. For example, if 50 is left of the player's segment
            // and the car is at 0.1 of a 400 spline, the lead is 50 + 40 = 90.
            return car.getCurSceneLeftLen() + passedTime * curSplineLen;
        }
        if (scene.preScene == curScene)
        {
            // The car is one segment behind: the player's run on its segment plus the car's
            // remaining length, negated.
            return -(car.getPassedTime() * car.getCurSplineLen() + (1f - passedTime) * curSplineLen);
        }
        // A car left on a segment that is no longer chained is put back beside the player.
        updateScene(scene);
        passedTime = car.getPassedTime();
        return 0f;
    }

    /// <summary>
    /// 道具赛：隔一段时间按排名和智商取得道具，换到需要的车道，1秒后使用.
    /// </summary>
    private void checkProp(float deltaT)
    {
        propTime -= deltaT;
        if (propTime > 0f)
        {
            return;
        }
        // There are two phases. First a prop is picked and the lane changes, then 1 s later the
        // prop is used. After that the car waits 4 to 8 s before the next prop.
        if (curPropType == Game.PropType.None)
        {
            curPropType = Game.instance.getRandPropType(rankIdx, npcIQ);
            // A banana is dropped in the lane of the car behind, a missile fired from the lane of
            // the car ahead.
            if (curPropType == Game.PropType.Banana)
            {
                setRoadIdx(Game.instance.getBehindCarRoadIdx(roadIdx, rankIdx));
            }
            else if (curPropType == Game.PropType.Missile)
            {
                setRoadIdx(Game.instance.getFrontCarRoadIdx(roadIdx, rankIdx));
            }
            propTime = 1f;
        }
        else
        {
            useProp();
            propTime = Random.Range(4f, 8f);
        }
    }

    /// <summary>
    /// 使用道具，与PlayerCar.useProp相同.
    /// </summary>
    private void useProp()
    {
        switch (curPropType)
        {
            case Game.PropType.Banana:
                Item banana = Game.instance.getItem("Banana");
                banana.isDynamic = true;
                banana.updateScene(curScene);
                // reset comes before the position is set. reset does not move a dynamic item, but
                // it does restore its rotation.
                banana.reset();
                Vector3 pos = carBody.localPosition;
                pos.z -= 1.5f;
                pos.y = 0.3f;
                // 1.5 behind the body and 0.3 up, in the car's track frame, so the banana lands in
                // the car's own lane.
                banana.transform.position = trans.TransformPoint(pos);
                break;
            case Game.PropType.Missile:
                Item missile = Game.instance.getItem("Missile");
                missile.isDynamic = true;
                missile.updateScene(curScene);
                missile.reset();
                missile.transform.position = carBody.position;
                // Rotation is set after reset, which would otherwise restore the prefab's
                // rotation.
                missile.transform.rotation = trans.rotation;
                Game.instance.usePropToFrontEnemy(rankIdx, curPropType, missile);
                missile.updateAimTarget(Game.instance.getFrontCarBody(rankIdx));
                break;
            case Game.PropType.Shield:
                shieldTime = Global.PLAYER_STATE_TIME;
                break;
            case Game.PropType.Speed:
                speedTime = 2f;
                break;
            case Game.PropType.UFO:
                Game.instance.usePropToFirstEnemy(rankIdx, curPropType, null);
                break;
            default: break;
        }
        // Cleared for every prop, including None and unknown ones, so the next cycle picks again.
        curPropType = Game.PropType.None;
    }

    /// <summary>
    /// 追踪本车的导弹到了时爆炸，车停住1秒(有护盾时只用掉护盾).
    /// </summary>
    private void checkMissile()
    {
        if (null == trackMissile)
        {
            return;
        }
        // A missile that was recycled elsewhere, for example after its 5 s run, is simply
        // forgotten.
        if (!trackMissile.gameObject.activeSelf)
        {
            trackMissile = null;
            return;
        }
        // Explodes within 2 units, matching the player's missile check in Item.
        if ((trackMissile.transform.position - carBody.position).sqrMagnitude < 4f)
        {
            Game.instance.showBombEf(carBody.position, 0.5f);
            if (null != trackMissile.getCurScene())
            {
                trackMissile.getCurScene().removeItem(trackMissile, true);
            }
            else
            {
                Game.instance.recycleItem(trackMissile);
            }
            trackMissile = null;
            // A shield absorbs the hit and is used up. Otherwise the car stands still for 1 s.
            if (shieldTime > 0f)
            {
                shieldTime = -1f;
            }
            else
            {
                stopTime = 1f;
            }
        }
    }

    /// <summary>
    /// 被其他车的道具攻击(香蕉由Item调用).
    /// </summary>
    public void enemyUseProp(Game.PropType type, Item missile)
    {
        if (type == Game.PropType.Missile)
        {
            // A missile is only recorded here. Its effect comes when checkMissile sees it arrive,
            // and a new missile replaces an older one being tracked.
            trackMissile = missile;
        }
        else if (shieldTime > 0f)
        {
            // A shield is used up against a banana or UFO, and that attack has no other effect.
            shieldTime = -1f;
        }
        else
        {
            // Like the player: a UFO holds the car at 20 percent speed for 1 s, a banana at 40.
            slowTime = 1f;
            slowRate = type == Game.PropType.UFO ? 0.2f : 0.4f;
        }
    }

    /// <summary>
    /// 比赛开始.
    /// </summary>
    /// <param name="catchEnemy">true要被追上的车(PlayerCar调用)，false道具赛对手(Game调用).</param>
    public void readyGo(bool catchEnemy)
    {
        isReady = true;
        catchMode = catchEnemy;
        // The first prop is picked 4 to 8 s after the start.
        propTime = Random.Range(4f, 8f);
    }

    /// <summary>
    /// 设置智商(关卡数据的npciq).
    /// </summary>
    public void resetNpcIQ(int iq)
    {
        // Cast without a range check. Values outside 0 to 2 stay as they are.
        npcIQ = (NpcIQ)iq;
    }

    /// <summary>
    /// 改变与玩家的距离，负数表示被玩家拉近.
    /// </summary>
    public void updateDisOffset(float dis)
    {
        // A negative dis moves the car back, stopping at the segment start. Going past 0.997 is
        // corrected on the next FixedUpdate.
        passedTime += dis / curSplineLen;
        if (passedTime < 0f)
        {
            passedTime = 0f;
        }
    }

    /// <summary>
    /// 设置车道，车身平滑移过去.
    /// </summary>
    public void setRoadIdx(int idx)
    {
        roadIdx = idx;
        // For example, with a roadWidth of 5.5, index -1 gives -5.5. moveCar then slides the body
        // toward that position.
        roadPosX = roadIdx * Game.instance.roadWidth;
    }

    /// <summary>
    /// 获取车道的索引.
    /// </summary>
    public int getCurRoadIdx()
    {
        return roadIdx;
    }

    /// <summary>
    /// 设置所在场景.
    /// </summary>
    public void updateScene(Scene scene)
    {
        curScene = scene;
        // Caches the spline and its length. passedTime stays unchanged, so the callers reset it
        // when needed.
        curSpline = curScene.spline;
        curSplineLen = curSpline.Length;
    }

    /// <summary>
    /// 获取所在场景.
    /// </summary>
    public Scene getCurScene()
    {
        return curScene;
    }

    /// <summary>
    /// 获取已经经过的时间.
    /// </summary>
    public float getPassedTime()
    {
        return passedTime;
    }

    /// <summary>
    /// 设置排名.
    /// </summary>
    public void updateRankIdx(int idx)
    {
        rankIdx = idx;
    }

    /// <summary>
    /// 获取排名.
    /// </summary>
    public int getRankIdx()
    {
        return rankIdx;
    }
}
