using UnityEngine;

public class Boss : MonoBehaviour {

    public enum BossType // your custom enumeration
            {
                Boss1,
                Boss2,
                Boss3
            };
            public BossType bossType = BossType.Boss2;
    /// <summary>
    /// 发动攻击间隔时间
    /// </summary>
    public float attackInterval = 2f;


    private bool isReady;

    private bool canAttack;

    private float readyTime;
    private float attackTime;

    private float moveTime;

    private bool canMove;

    void Awake()
    {
        enabled = true;
    }

    /// <summary>
    /// Once ready, attack time builds up until canAttack turns on; canAttack stays true until
    /// nearAttackOver clears it and starts the interval again.
    /// </summary>
    void FixedUpdate()
    {
        if (isReady)
        {
            if (canAttack)
            {
                return;
            }
            attackTime += Time.fixedDeltaTime;
            if (attackTime > attackInterval)
            {
                canAttack = true;
                return;
            }
        }
        else
        {
            readyTime += Time.fixedDeltaTime;
            // The boss waits 2 seconds after appearing before its attack time builds up.
            if (readyTime > 2f)
            {
                isReady = true;
            }
        }
    }

    /// <summary>
    /// 近攻击完成
    /// </summary>
    public void nearAttackOver()
    {
        canAttack = false;
        attackTime = 0f;
    }

    private void checkMove()
    {
    }
}
