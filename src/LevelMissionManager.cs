/*
 * Loads each level's mission array once into a lazily created shared instance, then answers
 * lookups and completion checks for the level chosen in Player. Missions are indexed first by
 * level and then by mission number. The current level is read from Player.ChoseLevelId on every
 * access, so changing the selection redirects later calls without reloading. Completion checks
 * read live run counters from UIGameForm and subtract the 9527 offset that most of those counters
 * carry.
 */
using System.Collections.Generic;

public class LevelMissionManager
{

    private static LevelMissionManager Instacne;

    /// <summary>
    /// 所有关卡
    /// </summary>
    private List<LevelMission[]> AllMissions = new List<LevelMission[]>();
    /// <summary>
    /// Filled in step with AllMissions, so index i in both lists refers to the same level.
    /// </summary>
    public List<bool> IsBossLevelList = new List<bool>();
    /// <summary>
    /// Indexing the list with a chosen level id outside the loaded range throws.
    /// </summary>
    private LevelMission[] CurrentMission { get { return AllMissions[Player.ChoseLevelId]; } }

    public int LevelAmount { get { return AllMissions.Count; } }

    public LevelMissionManager()
    {
        LevelDataManager _LevelDataManager = new LevelDataManager();
        _LevelDataManager.ReadLevelData();
        AllMissions.Clear();
        for (int i = 0; i < _LevelDataManager.关卡.Count; i++)
        {
            IsBossLevelList.Add(_LevelDataManager.关卡[i].IsBossLevel);
            AllMissions.Add(_LevelDataManager.关卡[i].关卡任务);
        }
    }
    /// <summary>
    /// The first call builds the instance and reads the level data, and later calls reuse it.
    /// </summary>
    public static LevelMissionManager GetInstace()
    {
        if (Instacne == null)
        {
            Instacne = new LevelMissionManager();
        }
        return Instacne;
    }

    public LevelMission[] GetLevelMission(int levelId)
    {
        return AllMissions[levelId];
    }
    public LevelMission GetLevelMission(int levelId, int missionId)
    {
        return AllMissions[levelId][missionId];
    }



    /// <summary>
    /// 获取当前关卡的某个任务
    /// </summary>
    /// <param name="missionid">任务ID</param>
    /// <returns></returns>
    public LevelMission GetCurrentMission(int missionid = 0)
    {
        return CurrentMission[missionid];
    }
    /// <summary>
    /// 当前关卡任务是否已完成
    /// </summary>
    /// <param name="missionid">任务ID</param>
    /// <returns></returns>
    public bool IsCurrentMissionComplete(int missionid)
    {
        // A mission with a positive LimitTime fails once the offset-corrected game time passes it,
        // and only mission 0 also shows the failure screen. For example, LimitTime 60 with
        // GameTime 9590 gives 63 > 60, so the check returns false.
        if (UIGameForm.Instance != null && UIGameForm.Instance.GameTime - 9527 > CurrentMission[missionid].LimitTime
            && CurrentMission[missionid].LimitTime > 0)
        {
            if (missionid == 0)
            {
                UIGameForm.Instance.ShowFailed();
            }
            return false;
        }
        int Target = CurrentMission[missionid].Target;
        switch (CurrentMission[missionid].Type)
        {
            // For example, GameScore 9627 against Target 100 gives 100 >= 100, which passes.
            case LevelMission.MissionType.Score: return UIGameForm.Instance.GameScore - 9527 >= Target;
            // Time missions count as complete whenever the limit check above did not fail.
            case LevelMission.MissionType.Time: return true;
            // Adds the car's progress on its current spline to the stored distance, with no offset
            // removed.
            case LevelMission.MissionType.Distance: return Game.distance + PlayerCar.curSplineDis >= Target;
            case LevelMission.MissionType.DestroyCarNum: return UIGameForm.Instance.DestroyCar - 9527 >= Target;
            case LevelMission.MissionType.BrushPastNum: return UIGameForm.Instance.BrushPast - 9527 >= Target;
            case LevelMission.MissionType.StuntNum: return UIGameForm.Instance.Stunt - 9527 >= Target;
            case LevelMission.MissionType.ComboNum: return UIGameForm.Instance.Combo - 9527 >= Target;
            case LevelMission.MissionType.MaxComboNum: return UIGameForm.Instance.MaxCombo - 9527 >= Target;
            case LevelMission.MissionType.KillBoss: return UIGameForm.Instance.KillBoss;
            case LevelMission.MissionType.CollectCoins: return UIGameForm.Instance.GameCoins - 9527 >= Target;
            case LevelMission.MissionType.CollectMedal: return UIGameForm.Instance.CollectMedals - 9527 >= Target;
            case LevelMission.MissionType.CollectKey: return UIGameForm.Instance.CollectKeys - 9527 >= Target;
            case LevelMission.MissionType.CatchEnemy: return UIGameForm.Instance.CatchEnemy;
            // Passes when the rank is at or better than Target; for example, rank 2 against Target
            // 3 passes.
            case LevelMission.MissionType.PropRace: return UIGameForm.Instance.PropRaceRank <= Target;
            default: return false;
        }
    }
}
