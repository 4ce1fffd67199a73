/*
 * Checks the big map form against the save: the lock and star markers on level buttons, and a
 * star-reward panel that blocks taps on level buttons until it is claimed or closed. It also
 * checks the VIP power timer and the ready form's key rule for a boss level. The helpers open the
 * map by notification, run a second so it finishes showing, and read whether an object is active.
 * Level buttons are numbered from 1 while PlayerData level indices start at 0, so LevelButton3 is
 * index 2 and LevelButton10 is index 9.
 */
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

public class MapTests : Fresh
{
    private const string Map = "/MainUI/Anchor/UIBigMapForm/";
    /// <summary>
    /// Prefix of the level buttons; the level's 1-based number is appended to it.
    /// </summary>
    private const string Level = Map + "Map/Layer3/LevelButton";

    private static void OpenMap()
    {
        Facade.Instance.SendNotification(Notifications.SHOW_BIGMAP_FORM);
        // One second of engine time lets the map finish opening before its markers are read.
        Engine.Run(1f);
    }

    private static bool On(string path)
    {
        return GameObject.Find(path).activeSelf;
    }

    [Fact]
    public void EveryOpeningOfTheMapShowsTheLocksAndStarsOfTheSave()
    {
        Veteran(2);
        // Index 1 (button 2) is set to two stars, so button 2 shows Star2 but not Star3.
        PlayerData.UpdateLevels(1, PlayerData.LEVEL_DATA_STATE, PlayerData.LEVEL_STAR_2_T2);

        // The map is opened twice, with the garage shown in between. This checks that the markers
        // are refreshed from the save on every showing, not only the first.
        for (int opening = 0; opening < 2; opening++)
        {
            OpenMap();
            Assert.True(On(Level + "1/Star/Star3"));
            Assert.True(On(Level + "2/Star/Star2"));
            Assert.False(On(Level + "2/Star/Star3"));
            Assert.False(On(Level + "2/Lock"));
            Assert.True(On(Level + "3/Lock"));
            Assert.False(On(Level + "3/Star"));
            Facade.Instance.SendNotification(Notifications.SHOW_SELECTCAR_FORM);
            Engine.Run(1f);
        }
    }

    [Fact]
    public void UnclaimedStarRewardOpensOverTheMapWhichTakesNoTapUntilItIsClaimed()
    {
        // Seven levels at three stars reach the first two tiers (10 and 20 stars).
        Veteran(8);
        OpenMap();
        Assert.True(On(Map + "Reward"));
        UIReadyForm ready = Form<UIReadyForm>("/PopupUI/Anchor/UIReadyForm");

        // Level 5 is open, so the ready form would show if the map took taps; the reward panel
        // prevents it.
        Program.Click(Level + "5");
        Engine.Run(1f);
        Assert.False(ready.gameObject.activeSelf);

        Program.Click(Map + "Reward/GetReward");
        // Claiming pays 1000 coins at once.
        Assert.Equal(PlayerData.SALT + 1000, PlayerData.Coins);
        // The next tier shows until the coins have flown, then the panel goes and the map takes taps.
        Engine.Run(2.5f);
        Assert.False(On(Map + "Reward"));
        Program.Click(Level + "5");
        Engine.Run(1f);
        Assert.True(ready.gameObject.activeSelf);
    }

    [Fact]
    public void MapTimerShowsAVipTheSecondsLeftToTheNextPowerPoint()
    {
        Veteran(1);
        PlayerData.UpdateIsVip(true);
        PlayerData.UpdatePower(PlayerData.SALT + 20);
        PlayerData.UpdatePowerRemainderSecends(PlayerData.SALT + 100);

        Facade.Instance.SendNotification(Notifications.SHOW_BIGMAP_FORM);

        Assert.Equal("03:20", Form<UITopBar>(Map + "TopBar").TimeLabel.text);
    }

    [Fact]
    public void ReadyFormIgnoresALockedLevelRefusesABossWithoutAKeyAndSpendsOne()
    {
        // Buttons 1 to 10 are open and button 11 is still locked.
        Veteran(10);
        // PlayerData.SALT counts as no keys here: after one key is added and spent, the count
        // returns to it.
        PlayerData.UpdateLevelKeys(PlayerData.SALT);
        OpenMap();
        // The stars' unclaimed reward opens over the map first.
        Program.Click(Map + "Reward/CloseReward");
        UIReadyForm ready = Form<UIReadyForm>("/PopupUI/Anchor/UIReadyForm");

        Program.Click(Level + "11");
        Engine.Run(1f);
        Assert.False(ready.gameObject.activeSelf);

        // Button 10 is the boss level that needs a key.
        Program.Click(Level + "10");
        Engine.Run(1f);
        Program.Click("/PopupUI/Anchor/UIReadyForm/Start");
        Engine.Run(1f);
        // The refusal appears as a tip, and the lobby scene stays loaded.
        Assert.Contains("tip: 关卡钥匙不足，无法进入此关卡", Program.Show());
        Assert.Equal(GameConfig.SCENE_MAIN_UI, Engine.loadedScene);

        PlayerData.UpdateLevelKeys(PlayerData.SALT + 1);
        Program.Click("/PopupUI/Anchor/UIReadyForm/Start");
        // Four seconds let the scene change finish.
        Engine.Run(4f);
        Assert.Equal(PlayerData.SALT, PlayerData.LevelKeys);
        Assert.Equal(GameConfig.SCENE_GAME, Engine.loadedScene);
        // Button 10 maps to level index 9.
        Assert.Equal(9, Game.curLevelId);
    }
}
