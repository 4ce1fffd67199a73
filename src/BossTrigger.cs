/*
 * A scene item that, once the player car comes within its activation distance, switches itself off
 * and, for the two Boss1 appear types, loads and spawns a Boss1 and hands it to the player car,
 * unless a boss fight is running or already done. Awake and Start both call removeItem on the root
 * Scene, and reset re-arms the trigger.
 */
using UnityEngine;

public class BossTrigger : Item {

    public enum TriggerType
    {
        DynamicBoss1Appear,
        FixedBoss1Appear,
        Boss1Escape,
        Boss1AttackBig,
        Boss1AttackSmall,
        Boss1Bullet,
        Boss2Appear,
    }
    public TriggerType triggerType;
    //With FixedBoss1Appear
    public Spline bossSelfSpline;
    public float bossMoveSpeed = 0.07f;

	void Awake() {
		trans = transform;
		curScene = trans.root.GetComponent<Scene>();
        if (null != curScene) {
			curScene.removeItem(this, false, false);
		}
		// Stored squared so Update can compare it with sqrMagnitude without a square root; an
		// activateDis of 10 gives 100.
		objActivateDis = activateDis * activateDis;
	}

	// Use this for initialization
	void Start () {
        curScene = trans.root.GetComponent<Scene>();
        if (null != curScene)
        {
            curScene.removeItem(this, false, false);
        }
	}

	void Update () {
        if ((trans.position - PlayerCar.instance.trans.position).sqrMagnitude < objActivateDis)
        {
            activated = true;
            // Turning the component off stops Update, so the trigger fires once until reset turns
            // it back on; types with no case below are still switched off.
            enabled = false;
            switch (triggerType)
            {
                case TriggerType.DynamicBoss1Appear:
                    if (!PlayerCar.fightingBoss && !PlayerCar.bossFighted)
                    {
                        Boss1 tmpBoss = (Boss1)Instantiate(Resources.Load<Boss1>("Props/" + Global.BOSS_NAME[0]));
                        tmpBoss.reset(false, this);
                        PlayerCar.instance.meetBoss(tmpBoss);
                    }
                    break;
                case TriggerType.FixedBoss1Appear:
                    if (!PlayerCar.fightingBoss && !PlayerCar.bossFighted)
                    {
                        Boss1 tmpBoss = (Boss1)Instantiate(Resources.Load<Boss1>("Props/" + Global.BOSS_NAME[0]));
                        // Passes true here and false in the dynamic case, which is the only
                        // difference between the two branches.
                        tmpBoss.reset(true, this);
                        PlayerCar.instance.meetBoss(tmpBoss);
                    }
                    break;
            }
        }
    }

    public override void reset()
    {
        activated = false;
        enabled = true;
    }
}
