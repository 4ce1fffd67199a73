/*
 * Checks that the game's data readers load their files with the entry counts the rest of the code
 * indexes by, that each lottery table keeps at least nine rewards other than high-star pets, and
 * that Game.readData picks up both a level's file and an endless run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : Fresh
{
    [Fact]
    public void ReadersLoadEveryFileWithTheCountsTheCodeIndexes()
    {
        Assert.Equal(8, DTCarsData.Instance.carsData.Length);
        Assert.Equal(6, PetsData.Instance.AllPetsData.Length);
        Assert.Equal(9, DailyMissionManager.Instance.MissionArr.Count);
        Assert.Equal(4, DailyMissionManager.Instance.MissionReward.Count);
        Assert.Equal(4, DailyMissionManager.Instance.ActivenessPoint.Length);
        Assert.Equal(30, LevelMissionManager.GetInstace().LevelAmount);

        LotteryDataManger lottery = new GameObject("Lottery").AddComponent<LotteryDataManger>();
        lottery.ReadLotteryData();
        Assert.Equal(lottery.TableAmount, lottery.Tables.Count);
        foreach (LotteryDataManger.Table table in lottery.Tables)
        {
            // Counts a table's rewards that are anything but a pet of three stars or more; a pet
            // reward's value is an index into AllPetsData.
            int plain = Enumerable.Range(0, table.RewardType.Length).Count(i => table.RewardType[i] != UILotteryForm.LotteryResultType.Pet
                || PetsData.Instance.AllPetsData[table.RewardValue[i]].Star < 3);
            Assert.True(plain >= 9);
        }
    }

    [Fact]
    public void ReadDataReadsALevelFileAndAnEndlessRun()
    {
        Lobby();
        Game.gameMode = Game.GameMode.Level;
        Player.ChoseLevelId = 19;
        // Zeroed first, so the 13 asserted below can only have come from reading level 19's data.
        Game.boss1AttackInterval = 0;
        Game.readData();
        Assert.Equal(1, Game.curSceneId);
        Assert.Equal(13, Game.boss1AttackInterval);

        Game.gameMode = Game.GameMode.Endless;
        Game.readData();
        // The endless read shows only once the game scene is loaded and one tick has run, as an
        // object whose name starts with MatchaEndless_.
        Engine.LoadScene(GameConfig.SCENE_GAME);
        Engine.Tick();
        Assert.Contains(Engine.SceneObjects(), o => o.name.StartsWith("MatchaEndless_"));
    }
}
