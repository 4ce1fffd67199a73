/*
 * Controls the first boss in one of two modes, chosen by reset(isFixed, trigger). In dynamic mode
 * it holds the local position (0, targetY, curDis) and fires on timers. In fixed mode it sits on a
 * spline, either the current scene's track kept curDis ahead of the player car or the trigger's
 * own spline, and attacks when fixedAttack is called. FixedUpdate runs an entry phase until
 * activated, then the follow or timed attack phase. Attack1 animation events spawn pooled bullets
 * and bombs through getItem, taking distinct lanes from roadList. hurt updates the HP bar and, at
 * zero blood, starts a chain of death explosions that ends in the Die animation, whose event
 * destroys the boss.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss1 : BaseBoss {
    /// <summary>
    /// 攻击类型
    /// </summary>
    public enum AttackType
    {
        None,
        Bullet,
        Attack,
    }

    public string hurtSound = "";
    public string dieSound = "";
    public string appearSound = "";

    private float readyTime;
    private float attackTime;
    private float bulletTime;
    private float moveTime;
    private Animation anim;
    private AttackType attackType;
    private bool isFixedAttack;
    private Scene curScene;
    private Spline curSpline;
    private float passedTime;
    private bool useSelfSpline;
    private float curSplineLen;
    private BossTrigger targetTrigger;
    private Transform bombEf;
    private Transform dieBombEf;
    /// <summary>
    /// Lanes still free for the current volley; resetRoad fills it with -1, 0 and 1.
    /// </summary>
    private List<int> roadList = new List<int>();
    /// <summary>
    /// Spline progress per second when the boss is on its own spline; reset recomputes it from the
    /// trigger's speed.
    /// </summary>
    private float moveSpeed = 0.07f;
    private int smallBombRate = 50;
    private float bulletInterval = 2.8f;
    /// <summary>
    /// Percent chances compared against one roll of 0–99. Below threeBombRate gives three bombs,
    /// below twoBombRate gives two, otherwise one. twoBombRate is therefore a cumulative bound, and
    /// two-bomb attacks only occur when it is larger than threeBombRate.
    /// </summary>
    private int threeBombRate = 30;
    private int twoBombRate = 60;
    private List<Transform> dieBombs = new List<Transform>();

    void Awake()
    {
        enabled = true;
        trans = transform;
        // Finds the Body, Bomb and DieBomb children by name. Each DieBomb child is hidden and kept
        // in child order for showDieBomb.
        anim = trans.Find("Body").GetComponent<Animation>();
        anim.Stop();
        bombEf = trans.Find("Bomb");
        bombEf.gameObject.SetActive(false);
        dieBombEf = trans.Find("DieBomb");
        dieBombEf.gameObject.SetActive(false);
        for (int i = 0, count = dieBombEf.childCount; i < count; i++)
        {
            Transform child = dieBombEf.GetChild(i);
            dieBombs.Add(child);
            child.gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // Nothing moves or counts down while the game is paused or after the run has failed or
        // completed.
        if (UIGameForm.IsGamePause || PlayerCar.failed || PlayerCar.completed)
        {
            return;
        }
        if (activated)
        {
            // Once activated, fixed mode only follows the spline; attacks in this mode come from
            // fixedAttack, not from the timers below.
            if (isFixedAttack)
            {
                if (useSelfSpline)
                {
                    passedTime += moveSpeed * Time.fixedDeltaTime;
                    if (passedTime > 1f)
                    {
                        passedTime = 1f;
                    }
                }
                else if (PlayerCar.instance.getCurSceneLeftLen() >= curDis)
                {
                    if (PlayerCar.instance.getCurScene() != curScene)
                    {
                        updateScene(PlayerCar.instance.getCurScene());
                    }
                    passedTime = PlayerCar.instance.getPassedTime() + curDis / curSplineLen;
                }
                else
                {
                    // Otherwise the point curDis ahead lies in the next scene. With 20 left in the
                    // current scene and curDis 50, the boss sits 30 units into the next spline,
                    // i.e. at 30 / its length.
                    Scene nextScene = PlayerCar.instance.getCurScene().nextScene;
                    if (nextScene != null && nextScene != curScene)
                    {
                        updateScene(nextScene);
                    }
                    passedTime = (curDis - PlayerCar.instance.getCurSceneLeftLen()) / curSplineLen;
                }
                // Progress is clamped to 0–1 before sampling, so a boss past either end of a
                // spline stays at that end.
                trans.rotation = curSpline.GetOrientationOnSpline(Game.WrapValue(passedTime, 0f, 1f, WrapMode.Clamp));
                trans.position = curSpline.GetPositionOnSpline(Game.WrapValue(passedTime, 0f, 1f, WrapMode.Clamp));
                return;
            }
            if (isReady)
            {
                if (!canAttack)
                {
                    attackTime += Time.fixedDeltaTime;
                    bulletTime += Time.fixedDeltaTime;
                    // The bullet check comes first, so when both timers expire in the same step
                    // the bullet fires. attackTime keeps its value, so the attack starts on the
                    // next step.
                    if (bulletTime > bulletInterval)
                    {
                        bulletTime = 0f;
                        attackType = AttackType.Bullet;
                        Boss1Bullet bullet = (Boss1Bullet)getItem("Boss1Bullet");
                        bullet.dynamicReset(getAttackRoad(), this);
                        // The bullet removed one lane from roadList; refilling right away lets
                        // each timed bullet choose from all three lanes.
                        resetRoad();
                    }
                    else if (attackTime > attackInterval)
                    {
                        // canAttack stops both timers until the Attack1 animation event spawns the
                        // bombs and clears it again.
                        canAttack = true;
                        attackTime = 0f;
                        attackType = AttackType.Attack;
                        anim.Play(BossAnimState.Attack1.ToString(), PlayMode.StopSameLayer);
                    }
                }
            }
            else
            {
                // After activation the boss settles for about two seconds before any attack timer
                // runs.
                readyTime += Time.fixedDeltaTime;
                if (readyTime > 2f)
                {
                    isReady = true;
                }
            }
            // Once active in dynamic mode, the local position is pinned to (0, targetY, curDis) on
            // every step.
            Vector3 fixedPos = trans.localPosition;
            fixedPos.x = 0f;
            fixedPos.y = targetY;
            fixedPos.z = curDis;
            trans.localPosition = fixedPos;
            return;
        }
        if (isFixedAttack)
        {
            if (useSelfSpline)
            {
                passedTime += moveSpeed * Time.fixedDeltaTime;
                // Entry along its own spline ends once the boss is more than 10 units ahead of the
                // player car on the car's local z axis.
                if (PlayerCar.instance.trans.InverseTransformPoint(trans.position).z > 10f)
                {
                    activated = true;
                    anim.Play(BossAnimState.Appear.ToString(), PlayMode.StopSameLayer);
                    Game.instance.shakeCam(Global.VECTOR_ONE * 0.5f, 0.2f);
                }
            }
            else
            {
                // curDis closes 7% of the remaining gap to maxDis each fixed step, starting from
                // the value set in reset. The boss activates once it is within 1 unit of maxDis.
                curDis = Mathf.Lerp(curDis, maxDis, 0.07f);
                if (Mathf.Abs(curDis - maxDis) < 1f)
                {
                    activated = true;
                    anim.Play(BossAnimState.Appear.ToString(), PlayMode.StopSameLayer);
                    Game.instance.shakeCam(Global.VECTOR_ONE * 0.5f, 0.2f);
                }
                if (PlayerCar.instance.getCurSceneLeftLen() >= curDis)
                {
                    if (PlayerCar.instance.getCurScene() != curScene)
                    {
                        updateScene(PlayerCar.instance.getCurScene());
                    }
                    passedTime = PlayerCar.instance.getPassedTime() + curDis / curSplineLen;
                }
                else
                {
                    Scene nextScene = PlayerCar.instance.getCurScene().nextScene;
                    if (nextScene != null && nextScene != curScene)
                    {
                        updateScene(nextScene);
                    }
                    passedTime = (curDis - PlayerCar.instance.getCurSceneLeftLen()) / curSplineLen;
                }
            }
            trans.rotation = curSpline.GetOrientationOnSpline(Game.WrapValue(passedTime, 0f, 1f, WrapMode.Clamp));
            trans.position = curSpline.GetPositionOnSpline(Game.WrapValue(passedTime, 0f, 1f, WrapMode.Clamp));
            return;
        }
        Vector3 pos = trans.localPosition;
        // Dynamic entry eases x and y by 4% and z by 7% per step. Once z comes within 0.5 of
        // maxDis, x and y snap to their targets, the boss activates, and only this entry path
        // plays appearSound.
        pos.x = Mathf.Lerp(pos.x, 0f, 0.04f);
        pos.y = Mathf.Lerp(pos.y, targetY, 0.04f);
        pos.z = Mathf.Lerp(pos.z, curDis, 0.07f);
        if (pos.z + 0.5f > maxDis)
        {
            pos.x = 0f;
            pos.y = targetY;
            activated = true;
            AudioPlayer.instance.playSound(appearSound);
            anim.Play(BossAnimState.Appear.ToString(), PlayMode.StopSameLayer);
            Game.instance.shakeCam(Global.VECTOR_ONE * 0.5f, 0.2f);
        }
        trans.localPosition = pos;
    }

    public void nearAttackOver()
    {
        // Clears canAttack so the dynamic timers run again; the Attack1 event in animEventTrigger
        // does the same after spawning.
        canAttack = false;
    }

    public override void reset()
    {
        // The two intervals are divided by 10, so a Game value of 28 gives 2.8 seconds. All values
        // are assigned before base.reset() runs.
        smallBombRate = Game.boss1SmallBombRate;
        bulletInterval = Game.boss1BulletInterval / 10f;
        threeBombRate = Game.boss1ThreeBombRate;
        twoBombRate = Game.boss1TwoBombRate;
        attackInterval = Game.boss1AttackInterval / 10f;
        initBlood = Game.boss1InitBlood;
        base.reset();
    }

    public void reset(bool isFixed, BossTrigger trigger)
    {
        reset();
        anim.Stop();
        readyTime = 0f;
        attackTime = 0f;
        bulletTime = 0f;
        moveTime = 0f;
        targetTrigger = null;
        isFixedAttack = isFixed;
        if (isFixedAttack)
        {
            // Without its own spline, the boss rides the current scene's spline, starting 0.2 of
            // it behind the player (clamped at 0), and curDis is that gap in units. Example:
            // progress 0.5 on a 400-unit spline gives passedTime 0.3 and curDis -80; progress 0.1
            // gives passedTime 0 and curDis -40.
            if (trigger.bossSelfSpline == null)
            {
                useSelfSpline = false;
                updateScene(PlayerCar.instance.getCurScene());
                passedTime = PlayerCar.instance.getPassedTime() - 0.2f;
                if (passedTime < 0f)
                {
                    passedTime = 0f;
                }
                curDis = (passedTime - PlayerCar.instance.getPassedTime()) * curSplineLen;
            }
            else
            {
                useSelfSpline = true;
                passedTime = 0f;
                curSpline = trigger.bossSelfSpline;
                curSplineLen = curSpline.Length;
                // moveSpeed is progress per second, so the boss covers about bossMoveSpeed × 250
                // units per second whatever the spline length. Example: bossMoveSpeed 1 on a
                // 500-unit spline gives 0.5, crossing it in two seconds.
                moveSpeed = trigger.bossMoveSpeed * 250f / curSplineLen;
            }
        }
        UIGameForm.Instance.UpdateBossHpPer(1f);
    }

    /// <summary>
    /// 取一条攻击车道,wantIdx为100时随机
    /// </summary>
    private int getAttackRoad(int wantIdx = 100)
    {
        // Each call removes the lane it returns, so calls within one volley give different lanes,
        // and the list refills once empty. Example: asking for lane 0 three times gives 0, then a
        // random pick of -1 or 1, then the remaining lane.
        if (roadList.Count < 1)
        {
            resetRoad();
        }
        int road;
        if (wantIdx != 100 && roadList.Contains(wantIdx))
        {
            road = wantIdx;
        }
        else
        {
            road = roadList[Random.Range(0, roadList.Count)];
        }
        roadList.Remove(road);
        return road;
    }

    private void resetRoad()
    {
        roadList.Clear();
        for (int road = -1; road < 2; road++)
        {
            roadList.Add(road);
        }
    }

    public override void animEventTrigger(BossAnimState state)
    {
        switch (state)
        {
            case BossAnimState.Attack1:
                // In fixed mode the item is chosen by the trigger's type, not by attackType, and
                // is sent from the boss to the trigger's position; any other trigger type spawns
                // nothing.
                if (isFixedAttack)
                {
                    string itemName = null;
                    if (targetTrigger.triggerType == BossTrigger.TriggerType.Boss1Bullet)
                    {
                        itemName = "Boss1Bullet";
                    }
                    else if (targetTrigger.triggerType == BossTrigger.TriggerType.Boss1AttackBig)
                    {
                        itemName = "Boss1BombBig";
                    }
                    else if (targetTrigger.triggerType == BossTrigger.TriggerType.Boss1AttackSmall)
                    {
                        itemName = "Boss1BombSmall";
                    }
                    if (itemName != null)
                    {
                        Boss1Bullet item = (Boss1Bullet)getItem(itemName);
                        item.fixedRreset(trans.position, targetTrigger.transform.position, this);
                    }
                    return;
                }
                anim.Play(BossAnimState.Run.ToString(), PlayMode.StopSameLayer);
                if (attackType == AttackType.Bullet)
                {
                    Boss1Bullet bullet = (Boss1Bullet)getItem("Boss1Bullet");
                    bullet.dynamicReset(getAttackRoad(), this);
                }
                else
                {
                    int bombCount = 1;
                    // With the default rates of 30 and 60, this gives three bombs 30% of the time,
                    // two 30% and one 40%.
                    int roll = Random.Range(0, 100);
                    if (roll < threeBombRate)
                    {
                        bombCount = 3;
                    }
                    else if (roll < twoBombRate)
                    {
                        bombCount = 2;
                    }
                    // A three-bomb volley always starts with a small bomb aimed at the player's
                    // lane. The rest are small or big according to smallBombRate, and each asks
                    // for the player's lane, falling back to a free lane once that lane is taken.
                    if (bombCount == 3)
                    {
                        bombCount--;
                        Boss1Bullet smallBomb = (Boss1Bullet)getItem("Boss1BombSmall");
                        smallBomb.dynamicReset(getAttackRoad(PlayerCar.instance.getCurRoadIdx()), this);
                    }
                    for (int i = bombCount; i > 0; i--)
                    {
                        string bombName = Random.Range(0, 100) < smallBombRate ? "Boss1BombSmall" : "Boss1BombBig";
                        Boss1Bullet bomb = (Boss1Bullet)getItem(bombName);
                        bomb.dynamicReset(getAttackRoad(PlayerCar.instance.getCurRoadIdx()), this);
                    }
                }
                // Clearing canAttack restarts the dynamic timers, and refilling roadList gives the
                // next volley all three lanes again.
                canAttack = false;
                resetRoad();
                break;
            case BossAnimState.Die:
                if (Game.gameMode == GameMode.Normal)
                {
                    UIGameForm.Instance.BossDead();
                    UIGameForm.Instance.ShowVictory();
                }
                // The main camera is unparented first so that Destroy, which also removes child
                // objects, cannot take it along if it sits under this boss.
                Game.mainCamTrans.parent = null;
                Destroy(gameObject);
                break;
            case BossAnimState.Appear:
                anim.Play(BossAnimState.Run.ToString(), PlayMode.StopSameLayer);
                break;
        }
    }

    public override void hurt(int damage)
    {
        base.hurt(damage);
        // Multiplying by 1f makes this a float division: blood 30 of initBlood 40 gives 0.75
        // instead of 0.
        UIGameForm.Instance.UpdateBossHpPer(blood * 1f / initBlood);
        AudioPlayer.instance.playSound(hurtSound);
        bombEf.gameObject.SetActive(true);
        DelayInvoke.delayDo(() => { bombEf.gameObject.SetActive(false); }, 0.5f);
        // At zero blood this component is disabled, which stops FixedUpdate. The remaining items
        // are recycled and the death explosion chain starts.
        if (blood < 1)
        {
            PlayerCar.instance.bossDie();
            enabled = false;
            Game.levelComplete = true;
            recycleAllItem();
            dieBombEf.gameObject.SetActive(true);
            showDieBomb(0);
        }
    }

    public override void checkRangeCrashItem()
    {
        // Walking the list backwards keeps the remaining indices valid if a call removes its
        // entry; items of type Bullet are skipped.
        for (int i = bullets.Count - 1; i >= 0; i--)
        {
            if (((Boss1Bullet)bullets[i]).bulletType != Boss1Bullet.BulletType.Bullet)
            {
                bullets[i].checkRangeCrash(-1f);
            }
        }
    }

    private void updateScene(Scene scene)
    {
        // A null scene is recorded in curScene but leaves curSpline and curSplineLen as they were.
        curScene = scene;
        if (scene == null)
        {
            return;
        }
        curSpline = scene.spline;
        curSplineLen = curSpline.Length;
    }

    public void fixedAttack(AttackType type, BossTrigger trigger)
    {
        targetTrigger = trigger;
        // Only Bullet is kept as it is; every other type, None included, becomes Attack. The
        // Attack1 animation event then does the spawning.
        attackType = type == AttackType.Bullet ? AttackType.Bullet : AttackType.Attack;
        anim.Play(BossAnimState.Attack1.ToString(), PlayMode.StopSameLayer);
    }

    /// <summary>
    /// 依次播放死亡爆炸,全部播放后播放死亡动画
    /// </summary>
    private void showDieBomb(int idx)
    {
        // Each call shows one DieBomb child and schedules the next one 0.3 s later. With n
        // children, the Die animation starts 0.3 × n seconds after the first explosion and plays
        // at 0.7 speed; its animation event destroys the boss.
        if (idx < dieBombs.Count)
        {
            dieBombs[idx].gameObject.SetActive(true);
            DelayInvoke.delayDo(() => { showDieBomb(idx + 1); }, 0.3f);
            return;
        }
        anim[BossAnimState.Die.ToString()].speed = 0.7f;
        anim.Play(BossAnimState.Die.ToString(), PlayMode.StopSameLayer);
        AudioPlayer.instance.playSound(dieSound);
    }
}
