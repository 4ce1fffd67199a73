/*
 * Holds the player's selections and per-run bonuses in one shared instance, and regenerates the
 * stamina stored in PlayerData. Each backing field stores its value plus 9527, and each property
 * subtracts that on read and adds it on write, so the fields should be reached only through the
 * properties. InitInterval credits stamina earned while the game was closed, UpdateInterval
 * advances it one second per call, and RestartInterval resets the countdown. InitEndless stacks
 * role, random and consumable bonuses onto a run, and FinishEndless clears them.
 */
using System;
using NorvaDex.Patterns;
using UnityEngine;
using NorvaDex.Interfaces;

public class Player
{
    /// <summary>
    /// The static properties below read this field directly, not through GetInstance.
    /// </summary>
    private static Player Instance = new Player();
    int _ChoseLevel = 9527;
    int _ChoseCarId = 9527;
    int _ChoseRoleId = 9527;//0  - sky; 1 - jia;  2- gage;  3 - surge;  4 - zhizhu;
    /// <summary>
    /// Starts at 9556, so CurrentLevel reads 29 before any assignment.
    /// </summary>
    int _CurrentLevel = 9556;
    int _ChosePetId = 9527;
    /// <summary>
    /// Starts one below the offset, so RandomAdditionId reads -1, and InitEndless skips the random
    /// bonus.
    /// </summary>
    int _RandomAdditionId = 9526;
    float _CoinsAddition = 9527f;
    float _ScoreAddtion = 9527f;
    TimeSpan Interval;
    public bool UseScoreAddtion;
    public bool UseRadar;
    public bool UseStartSprint;
    public bool UseComboLastTime;
    public static Player GetInstance()
    {
        if (Instance == null)
        {
            Instance = new Player();
        }
        return Instance;
    }
    //调用这个游戏开始只能调用一次；
    public void InitInterval()
    {
        if (!PlayerData.IsInfinitePower)
        {
            long currentTime = System.DateTime.Now.Ticks;
            // The stored timestamp and remainder carry the 9527 offset. Adding it back to the tick
            // difference and subtracting it from the remainder gives the real seconds since the
            // last update plus the seconds already accrued.
            int elpseSecends = LongToSecends(currentTime - PlayerData.LastUpdatePowerTime + 9527) + PlayerData.PowerRemaindertSecends - 9527;
            // Awards one point per 300 seconds for VIP and per 600 otherwise; for example, 1250
            // seconds for a non-VIP gives 2 points and carries 50 seconds over.
            int addAmount = elpseSecends / (PlayerData.IsVip ? 300 : 600);
            // On reaching the cap, only the stamina is set, and the remainder and timestamp stay
            // unchanged.
            if (PlayerData.Power + addAmount > GameConfig.MAX_POWER)
            {
                PlayerData.UpdatePower(GameConfig.MAX_POWER);
            }
            else
            {
                PlayerData.UpdatePower(PlayerData.Power + addAmount);
                PlayerData.UpdatePowerRemainderSecends(elpseSecends % (PlayerData.IsVip ? 300 : 600) + 9527);
                PlayerData.UpdateLastUpdatePowerTime(currentTime + 9527);
            }
            MainUIMediator.UpdateTopBar();
        }
    }
    //调用这个方法必须在update方法中间隔一定时间调用。
    public void UpdateInterval()
    {
        // Each call counts as one elapsed second; TimeTriger invokes this once per second.
        PlayerData.PowerRemaindertSecends++;
        if (PlayerData.PowerRemaindertSecends > (PlayerData.IsVip ? GameConfig.POWER_INTERVAL_TIME_VIP : GameConfig.POWER_INTERVAL_TIME))
        {
            PlayerData.UpdatePower(PlayerData.Power + 1);
            PlayerData.UpdatePowerRemainderSecends(9527);
            PlayerData.UpdateLastUpdatePowerTime(System.DateTime.Now.Ticks + 9527);
            // Clamps to the cap after the increment and hides the countdown bar once stamina is
            // full.
            if (PlayerData.Power >= GameConfig.MAX_POWER)
            {
                PlayerData.UpdatePower(GameConfig.MAX_POWER);
                MainUIMediator.SetTimeBarActive(false);
            }
            MainUIMediator.UpdateTopBar();
        }
        MainUIMediator.UpdateTimeBar((PlayerData.IsVip ? GameConfig.POWER_INTERVAL_TIME_VIP : GameConfig.POWER_INTERVAL_TIME) - PlayerData.PowerRemaindertSecends);
    }
    public void RestartInterval()
    {
        PlayerData.UpdatePowerRemainderSecends(9527);
        PlayerData.UpdateLastUpdatePowerTime(System.DateTime.Now.Ticks + 9527);
    }

    /// <summary>
    /// A tick is 100 ns, so 10,000,000 ticks make one second; for example, 35,000,000 ticks
    /// truncate to 3.
    /// </summary>
    public static int LongToSecends(long ticks)
    {
        //一秒 = 10000*1000*100纳秒
        return (int)(ticks / 10000000l);
    }


    public int RandomAdditionId
    {
        get
        {
            return _RandomAdditionId - 9527;
        }
        set
        {
            _RandomAdditionId = value + 9527;
        }
    }
    public float CoinsAddition
    {
        get
        {
            return _CoinsAddition - 9527f;
        }
        set
        {
            _CoinsAddition = value + 9527f;
        }
    }
    public float ScoreAddtion
    {
        get
        {
            return _ScoreAddtion - 9527f;
        }
        set
        {
            _ScoreAddtion = value + 9527f;
        }
    }
    public void InitAddition()
    {
        // ChoseRoleId indexes both ROLES_ADDITION and ROLES_ADDITION_DATA, and the role's type
        // decides which bonus receives the data value while the other is zeroed.
        var additionsType = GameConfig.ROLES_ADDITION[ChoseRoleId];

        switch (additionsType)
        {
            case GameConfig.AddtionType.ScoreAddition:
                {
                    CoinsAddition = 0;
                    ScoreAddtion = GameConfig.ROLES_ADDITION_DATA[ChoseRoleId];
                    break;
                }
            case GameConfig.AddtionType.CoinsAddition:
                {
                    ScoreAddtion = 0;
                    CoinsAddition = GameConfig.ROLES_ADDITION_DATA[ChoseRoleId];
                    break;
                }
            case GameConfig.AddtionType.ScoreAndCoinsAddition:
                {
                    CoinsAddition = ScoreAddtion = GameConfig.ROLES_ADDITION_DATA[ChoseRoleId];
                    break;
                }
            case GameConfig.AddtionType.None:
                {
                    CoinsAddition = ScoreAddtion = 0;
                    break;
                }
        }
    }

    public static int CurrentLevel
    {
        get
        {
            return Instance._CurrentLevel - 9527;
        }
        set
        {
            Instance._CurrentLevel = value + 9527;
        }
    }
    //被选中的关卡
    public static int ChoseLevelId
    {
        get
        {
            return Instance._ChoseLevel - 9527;
        }
        set
        {
            Instance._ChoseLevel = value + 9527;
        }
    }

    public static int ChoseCarId
    {
        get
        {
            return Instance._ChoseCarId - 9527;
        }
        set
        {
            Instance._ChoseCarId = value + 9527;
        }
    }

    public static int ChoseRoleId
    {
        get
        {
            return Instance._ChoseRoleId - 9527;
        }
        set
        {
            Instance._ChoseRoleId = value + 9527;
        }
    }
    public static int ChosePetId
    {
        get
        {
            return Instance._ChosePetId - 9527;
        }
        set
        {
            Instance._ChosePetId = value + 9527;
        }

    }
    public void InitEndless()
    {
        InitAddition();
        // Skipped when no random bonus is set, because -1 cannot index the random tables.
        if (RandomAdditionId > -1)
        {
            switch (GameConfig.RANDOM_ADDTION_TYPE[RandomAdditionId])
            {
                case GameConfig.AddtionType.ScoreAddition:
                    ScoreAddtion += GameConfig.RANDOM_ADDITION_DATA[RandomAdditionId];
                    break;
                case GameConfig.AddtionType.CoinsAddition:
                    CoinsAddition += GameConfig.RANDOM_ADDITION_DATA[RandomAdditionId];
                    break;
                case GameConfig.AddtionType.ScoreAndCoinsAddition:
                    CoinsAddition += GameConfig.RANDOM_ADDITION_DATA[RandomAdditionId];
                    ScoreAddtion += GameConfig.RANDOM_ADDITION_DATA[RandomAdditionId];
                    break;
            }
        }
        // Counts carry the 9527 offset, so a value above 9527 means at least one is stocked. Each
        // stocked consumable is decreased by one and turns on its flag for this run, and the score
        // one also adds 10 to ScoreAddtion.
        if (PlayerData.EndlessScoreAddition > 9527)
        {
            ScoreAddtion += 10f;
            UseScoreAddtion = true;
            PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition - 1);
        }
        if (PlayerData.EndlessRadars > 9527)
        {
            UseRadar = true;
            PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars - 1);
        }
        if (PlayerData.EndlessStartSprints > 9527)
        {
            UseStartSprint = true;
            PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints - 1);
        }
        if (PlayerData.EndlessComboLastTimes > 9527)
        {
            UseComboLastTime = true;
            PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes - 1);
        }
    }

    public void FinishEndless()
    {
        // Sets the random bonus back to -1 so the next InitEndless skips it.
        RandomAdditionId = -1;
        CoinsAddition = ScoreAddtion = 0;
        UseScoreAddtion = UseStartSprint = UseRadar = UseComboLastTime = false;
    }
}
