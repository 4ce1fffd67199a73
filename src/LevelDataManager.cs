/*
 * Reads level definitions from the Resources JSON "Data/LevelData" into the 关卡 list. Each level
 * has a boss flag and exactly three missions, each with type, time limit, target, reward and two
 * description strings.
 */
using NorvaDex.Attributes;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class LevelDataManager
{
    public void ReadLevelData()
    {
        // Clearing first makes a repeated call replace the list instead of adding duplicates.
        关卡.Clear();
        JsonData JsonData = JsonMapper.ToObject<JsonData>(Resources.Load<TextAsset>("Data/LevelData").text);
        JsonData 当前关卡, 当前关卡的任务;
        LevelData 单关卡;
        LevelMission 单个任务;
        int levelAmount = (int)JsonData["LevelAmount"];
        for (int i = 0; i < levelAmount; i++)
        {
            // Level keys are zero-based, from "Level0" to "Level{LevelAmount-1}".
            当前关卡 = JsonData["Level" + i];
            单关卡 = new LevelData();
            // Only the value 1 counts as a boss level; any other number is false.
            单关卡.IsBossLevel = (int)当前关卡["IsBossLevel"] == 1;
            单关卡.关卡任务 = new LevelMission[3];
            // Three missions are always read, "Mission0" to "Mission2", whatever the JSON holds.
            for (int j = 0; j < 3; j++)
            {
                当前关卡的任务 = 当前关卡["Mission" + j];
                单个任务 = new LevelMission();
                // The stored integer is cast straight to MissionType without any range check.
                单个任务.Type = (LevelMission.MissionType)(int)当前关卡的任务["Type"];
                单个任务.LimitTime = (int)当前关卡的任务["LimitTime"];
                单个任务.Target = (int)当前关卡的任务["Target"];
                单个任务.Reward = (int)当前关卡的任务["Reward"];
                单个任务.Describe = (string)当前关卡的任务["Describe"];
                单个任务.ClipDescribe = (string)当前关卡的任务["ClipDescribe"];
                单关卡.关卡任务[j] = 单个任务;
            }
        
            关卡.Add(单关卡);
        }
    }
    public List<LevelData> 关卡 = new List<LevelData>();

    [System.Serializable]
    public class LevelData //单个关卡数据 
    {
        public bool IsBossLevel;
        public LevelMission[] 关卡任务 = new LevelMission[3];
    }

}
