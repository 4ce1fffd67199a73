/*
 * Loads the daily mission table from the Data/DailyMissionData JSON resource into a singleton that
 * is created on first access, and records mission progress in PlayerData. ReadData fills
 * MissionArr, one reward array per row and the activeness thresholds. UpdateMission compares a
 * value with a mission's TargetNum + 9527. Reaching that sum adds the mission's activeness, stores
 * the sum as the progress and shows a tip, once per mission.
 */
using LitJson;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DailyMissionManager
{
    [System.Serializable]
    public struct DailyMission
    {
        public DailyMissionType DMType;//限制2字节
        public int TargetNum;
        public int Activeness;//获得的活跃值
        public string Describe;
    }
    [System.Serializable]
    public enum DailyMissionType
    {
        DMT_PassLevelTime = 0,
        DMT_GetCoins,
        DMT_EndlessOnceDis,
        DMT_UpgradeCarsOrItems,
        DMT_UseCoins,
        DMT_EndlessTotalDis,
        DMT_Lottery,
        DMT_EndlessOnceScore,
        DMT_DoLotteryTen
    }
    [System.Serializable]
    public struct DailyMissionReward
    {
        public GameConfig.DailyRewardType RewardType;
        public int RewardAmount;
    }
    static DailyMissionManager _Instance = null;
    public static DailyMissionManager Instance
    {
        get
        {
            // The first access also parses the resource; if the resource is missing,
            // Resources.Load returns null and the .text access throws here.
            if (_Instance == null)
            {
                _Instance = new DailyMissionManager();
                _Instance.ReadData();
            }
            return _Instance;
        }
    }
    public List<DailyMission> MissionArr = new List<DailyMissionManager.DailyMission>();
    public List<DMR> MissionReward = new List<DailyMissionManager.DMR>();
    /// <summary>
    /// ReadData replaces this array with one as long as the JSON array, so the initial four slots
    /// do not survive.
    /// </summary>
    public int[] ActivenessPoint = new int[4];
    [System.Serializable]
    public struct DMR
    {
        public DailyMissionReward[] dmr;
    }
    public void ReadData()
    {
        DailyMissionManager.DailyMission dm;
        DailyMissionManager.DailyMissionReward dmr;
        var str = Resources.Load<TextAsset>("Data/DailyMissionData").text;
        JsonData root = JsonMapper.ToObject<JsonData>(str);
        // Both lists are cleared first, so a second ReadData call reloads the data and does not
        // append.
        MissionArr.Clear();
        JsonData json = root["MissionArr"];
        for (int i = 0; i < json.Count; i++)
        {
            dm = new DailyMissionManager.DailyMission();
            dm.DMType = (DailyMissionManager.DailyMissionType)((int)json[i]["DMType"]);
            dm.TargetNum = (int)(json[i]["TargetNum"]);
            dm.Activeness = (int)(json[i]["Activeness"]);
            dm.Describe = (string)(json[i]["Describe"]);
            MissionArr.Add(dm);
        }
        MissionReward.Clear();
        json = root["MissionReward"];
        DMR d;
        for (int i = 0; i < json.Count; i++)
        {
            d = new DMR();
            JsonData jd = json[i];
            // Each MissionReward element is itself a JSON array, and its length sizes this row, so
            // rows may differ in length.
            d.dmr = new DailyMissionManager.DailyMissionReward[jd.Count];
            for (int j = 0; j < jd.Count; j++)
            {
                dmr = new DailyMissionManager.DailyMissionReward();
                dmr.RewardType = (GameConfig.DailyRewardType)((int)(jd[j]["RewardType"]));
                dmr.RewardAmount = (int)(jd[j]["RewardAmount"]);
                d.dmr[j] = dmr;
            }
            MissionReward.Add(d);
        }
        ActivenessPoint = LitJson.JsonMapper.ToObject<int[]>(root["ActivenessPoint"].ToJson());
    }
    public void UpdateMission(int missionid, int value, float tipsdelay = 0)//任务编号，更新数值,提示延迟
    {
        // Example: TargetNum 3 gives a finished marker of 9530. If the stored progress already
        // equals it, the call returns, so the activeness and the tip are granted only once.
        if (PlayerData.DailyMissionProgressArr[missionid] == MissionArr[missionid].TargetNum + 9527)//使用数值，提示只出现一次
        {
            return;
        }
        // missionid indexes both PlayerData.DailyMissionProgressArr and MissionArr with no bounds
        // check. Any value at or above the marker counts as done, and the stored progress is set
        // to exactly the marker.
        if (value < MissionArr[missionid].TargetNum + 9527)//只更新，未完成
        {
            PlayerData.UpdateDailyMissionProgress(missionid, value);
        }
        else//完成
        {
            PlayerData.UpdateCurrentActiveness(PlayerData.CurrentActivess + MissionArr[missionid].Activeness);
            PlayerData.UpdateDailyMissionProgress(missionid, MissionArr[missionid].TargetNum + 9527);
            TipsManager.AddTip(MissionArr[missionid].Describe+",已完成!");
        }
    }
}
