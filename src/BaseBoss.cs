/*
 * Holds the state all bosses share: health, attack and move flags, and the items the boss has
 * thrown. Items are fetched through getItem, which lists each in bullets once, and handed back
 * through recycleItem, which removes them from the list before returning them to Game. reset puts
 * the boss back under the player car at initPos with full health and its flags cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseBoss : MonoBehaviour {

	//初始血量
	protected int initBlood = 8;

    public Vector3 initPos = new Vector3(0, 5, -20);

	protected float attackInterval = 0.7f;

	//Boss类型
	public BossType type;

	[HideInInspector]
	public Transform trans;

	protected int blood;

	//(特殊:短对长，长对短)
	public float targetY;

	protected bool activated = false;
	protected bool isReady = false;

	protected bool canAttack;
	protected bool canMove;

	/**
	 *  boss动画播放进行事件     
	 **/
	public virtual void animEventTrigger(BossAnimState state)
	{ 
	
	}

	/// <summary>
	/// 检测boss范围是否有道具
	/// </summary>
	public virtual void checkRangeCrashItem() { }

	/// <summary>
	/// Gets the item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="prefabName">Prefab name.</param>
	protected Item getItem(string prefabName)
	{
        // The Contains check keeps an item listed only once if the same instance is fetched twice.
        Item bullet = Game.instance.getItem(prefabName);


        if (!bullets.Contains(bullet))
        {
            bullets.Add(bullet);
        }
        return bullet;

	}

	public void recycleItem(Item bullet)
	{
		bullets.Remove(bullet);
		Game.instance.recycleItem(bullet);
	}

	/// <summary>
	/// 执行Boss被打时的动作 --默认为总血量-伤害值
	/// </summary>
	public virtual void hurt(int damage)
	{
		blood -= damage;

	}

	/// <summary>
	/// 回收所有boss抛出的道具
	/// </summary>
	public void recycleAllItem() {

		// Counting down keeps the loop valid if recycling an item removes it from bullets, as
		// recycleItem does.
		for (int i = bullets.Count - 1; i >= 0; i--)
		{
			bullets[i].recycleSelf();
		}
	}

    public float maxDis = 50;
    protected float curDis = 30;//从后面开始距离

	protected List<Item> bullets = new List<Item>();

	public virtual void reset()
	{
		blood = initBlood;

		// Parenting to the player car makes initPos local to the car, so the boss keeps that
		// offset while the car moves.
		trans.parent = PlayerCar.instance.trans;
		trans.localEulerAngles = Global.VECTOR_ZERO;
        trans.localPosition = initPos;
		canAttack = false;
		isReady = false;
	
		canMove = true;
		activated = false;
        // The distance restarts from maxDis on each reset, 50 unless set otherwise.
        curDis = maxDis;
        gameObject.SetActive(true);
        enabled = true;
	}

	public int getBlood()
	{
		return blood;
	}

	/// <summary>
	/// boss动作类型
	/// </summary>
	public enum BossAnimState
	{
		Run,
		Die,
		Appear,
		Attack1,
		Attack2
	}

	/// <summary>
	/// Boss类型
	/// </summary>
	public enum BossType
	{
		Boss1,
		Boss2,
		test
	}
}
