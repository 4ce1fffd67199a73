/*
 * Loads car definitions and upgrade tables from the Resources JSON "Data/CarsData" the first time
 * Instance is read, then answers ability, scroll-speed, cost and quality queries. An ability value
 * is the car's initial attribute plus one flat addition picked by its upgrade level from
 * PlayerData. GetAbilityValue divides that value by the configured maximum to give a fraction.
 */
using UnityEngine;
using LitJson;

public class DTCarsData{
    /// <summary>
    /// The enum's integer values index InitialAttribute, MaxLevel, UpgradeCost and the PlayerData
    /// level, so the JSON arrays must follow this order.
    /// </summary>
    public enum CarsAbility
    {
        SprintTime,//氮气（冲刺时间）
        Speed,//控制（速度）
        Gas//加油上限减少
    }

    public struct CarData
    {
        public string Name;//车的名字
        public int Quality;//车的品质
        public int Life;//车的初始生命值
        public int[] MaxLevel;//每种能力的最大等级
        public float[] InitialAttribute;//默认属性值
        public int[] UpgradeCost;//单级升级所需花费
        public float SplineSpeed;//随机店滚动的速度
        public string Suggestion;//车的建议
        public string CarSkill;//车的技能
    }

    public int CarsAmount;
    public CarData[] carsData;

    public float[] SprintTimeAddition;
    public int[] SpeedAddition;
    public int[] GasAddition;
    public float[] SplineSpeedAddtion;

    public float MaxSprintTime;
    public float MaxSpeed;
    public float MaxGas;

    private static DTCarsData _Instance;
    public static DTCarsData Instance {
        get
        {
            // Lazy creation: the JSON is read only on the first access.
            if (_Instance == null)
            {
                _Instance = new DTCarsData();
                _Instance.ReadCarsData();
            }
            return _Instance;
        }
    }

    private void ReadCarsData()
    {
        JsonData JsonData = JsonMapper.ToObject<JsonData>(Resources.Load<TextAsset>("Data/CarsData").text);
        
        CarsAmount = (int)JsonData["CarsAmount"];
        carsData = new CarData[CarsAmount];
        JsonData CarData;
        for (int i = 0; i < CarsAmount; i++)
        {
            // JSON keys run from "Car1" to "CarN", one-based, while carsData is zero-based.
            CarData = JsonData["Car" + (i + 1)];
            carsData[i].Name = (string)CarData["Name"];
            carsData[i].Quality = (int)CarData["Quality"];
            carsData[i].Life = (int)CarData["Life"];
            carsData[i].MaxLevel = JsonMapper.ToObject<int[]>(CarData["MaxLevel"].ToJson());
            carsData[i].InitialAttribute = JsonMapper.ToObject<float[]>(CarData["InitialAttribute"].ToJson());
            carsData[i].UpgradeCost = JsonMapper.ToObject<int[]>(CarData["UpgradeCost"].ToJson());
            // LitJson stores fractional numbers as double, so the value is unboxed as double
            // before narrowing to float.
            carsData[i].SplineSpeed = (float)(double)CarData["SplineSpeed"];
            carsData[i].Suggestion = (string)CarData["Suggestion"];
            carsData[i].CarSkill = (string)CarData["CarSkill"];
        }

        // The same variable is reused to point at the UpgradeAddition sub-object for the reads
        // below.
        JsonData = JsonData["UpgradeAddition"];
        this.SprintTimeAddition = JsonMapper.ToObject<float[]>(JsonData["SprintTime"].ToJson());
        this.SpeedAddition = JsonMapper.ToObject<int[]>(JsonData["Speed"].ToJson());
        this.GasAddition = JsonMapper.ToObject<int[]>(JsonData["Gas"].ToJson());
        this.SplineSpeedAddtion = JsonMapper.ToObject<float[]>(JsonData["SplineSpeed"].ToJson());
        this.MaxSprintTime = (float)(double)JsonData["MaxSprintTime"];
        // MaxSpeed and MaxGas are read with an int cast, so the JSON must hold whole numbers for
        // them.
        this.MaxSpeed = (int)JsonData["MaxSpeed"];
        this.MaxGas = (int)JsonData["MaxGas"];
    }

    /// <summary>
    /// Returns a fraction of the maximum: initial 3 plus addition 1.5 over MaxSprintTime 9 gives
    /// 0.5. An unknown ability gives -1.
    /// </summary>
    public float GetAbilityValue(int CarId, CarsAbility Ability)
    {
        switch (Ability)
        {
            case CarsAbility.SprintTime:
                return GetAbility(CarId, Ability) / this.MaxSprintTime;
            case CarsAbility.Speed:
                return GetAbility(CarId, Ability) / this.MaxSpeed;
            case CarsAbility.Gas:
                return GetAbility(CarId, Ability) / this.MaxGas;
            default:
                return -1;
        }
    }

    public float GetAbility(int CarId, CarsAbility Ability)
    {
        int level = PlayerData.GetCarAbilityLevel(CarId, (int)Ability);
        return GetAbility(CarId, level, Ability);
    }

    /// <summary>
    /// Level 0 uses the initial value alone, and level n adds entry n-1. Each entry is the total
    /// bonus for that level, not a per-step increase: Speed at level 2 is InitialAttribute[1] +
    /// SpeedAddition[1].
    /// </summary>
    public float GetAbility(int CarId, int level, CarsAbility Ability)
    {
        switch (Ability)
        {
            case CarsAbility.SprintTime:
                return carsData[CarId].InitialAttribute[(int)Ability] + (level > 0 ? SprintTimeAddition[level - 1] : 0);
            case CarsAbility.Speed:
                return carsData[CarId].InitialAttribute[(int)Ability] + (level > 0 ? SpeedAddition[level - 1] : 0);
            case CarsAbility.Gas:
                return carsData[CarId].InitialAttribute[(int)Ability] + (level > 0 ? GasAddition[level - 1] : 0);
            default:
                return -1;
        }
    }

    public float GetSlineSpeed(int CarId)
    {
        // The scroll speed goes up with the Speed upgrade level.
        int level = PlayerData.GetCarAbilityLevel(CarId, (int)CarsAbility.Speed);
        // The addition is a multiplier: a base of 10 with an addition of 0.2 scrolls at 12.
        return carsData[CarId].SplineSpeed * (1 + (level > 0 ? SplineSpeedAddtion[level - 1] : 0));
    }

    public int GetAbbilityUpgradeCost(int CarId, CarsAbility Ability)
    {
        int level = PlayerData.GetCarAbilityLevel(CarId, (int)Ability);
        // The cost doubles each level, with 500 × (2^(level-1) − 1) added on top. At base cost
        // 200, level 1 costs 200 and level 3 costs 4 × 200 + 3 × 500 = 2300.
        return (int)(Mathf.Pow(2, level - 1) * carsData[CarId].UpgradeCost[(int)Ability] + (Mathf.Pow(2, level - 1) - 1) * 500);
    }

    public int GetCarQuality(int CarId)
    {
        return carsData[CarId].Quality;
    }
}
