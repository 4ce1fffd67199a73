/*
 * Serializable data for one level goal: its kind, time limit, target amount, reward and
 * description texts.
 */
using System;

[Serializable]
public class LevelMission
{
    [Serializable]
    public enum MissionType
    {
        Score, Time, Distance, DestroyCarNum, BrushPastNum, StuntNum, ComboNum, MaxComboNum,
        KillBoss, CollectCoins, CollectMedal, CollectKey, CatchEnemy, PropRace
    }

    /// <summary>
    /// Holds fourteen entries, one per MissionType member in declaration order, so position 2 lines
    /// up with Distance.
    /// </summary>
    public static readonly string[] MISSION_TYPE_SPRITE_NAME = new string[] { "fengshushouji", "", "daodazhongdian", "", "", "tiaoyue", "combo", "", "boss", "jinbishouji", "jiangzhangshouji", "", "mianhuatang", "daodazhongdian" };

    public MissionType Type;
    public int LimitTime;
    public int Target;
    public int Reward;
    public string Describe;
    public string ClipDescribe;
}
