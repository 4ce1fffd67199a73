using UnityEngine;

/// <summary>
/// 触发器，从time被隐藏到有具体的数字
/// </summary>
public class TimeTriger : MonoBehaviour
{
    // Every scene has its own trigger; the time away is counted only by the first of a run.
    private static bool hasInitInterval = false;
    void Awake()
    {
        // Power carries the 9527 offset, so this means below the cap.
        if (!PlayerData.IsInfinitePower && PlayerData.Power < GameConfig.MAX_POWER)//如果体力不足满点；
        {
            if (!hasInitInterval) Player.GetInstance().InitInterval();
            hasInitInterval = true;
            // Each call adds one second of regeneration, so this one-second rate sets the clock.
            InvokeRepeating("UpdateTime", 0, 1);//每秒调用一次UpdateTime方法；
        }
    }
    void UpdateTime()
    {
        if (!PlayerData.IsInfinitePower && PlayerData.Power < GameConfig.MAX_POWER)
        {
            Player.GetInstance().UpdateInterval();
        }
        else//隐藏计时条；
        {
            MainUIMediator.SetTimeBarActive(false);
        }
    }
}
