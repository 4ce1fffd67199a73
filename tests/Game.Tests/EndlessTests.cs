/*
 * Drives endless mode end to end through clicks and notifications: buying items on the ready form
 * and starting a run, losing a run and submitting its best score to the rank board, a VIP gift
 * after a run that must not count the score twice for a daily mission, and the title screen's rank
 * button over a seeded board. The tests check UI labels, PlayerData values compared with
 * PlayerData.SALT added, and the engine's error list, and some reread the prefs file to see what
 * was saved. EndlessRunLost is the shared path that starts a run, crashes it and declines the
 * revive to reach the results form.
 */
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

public class EndlessTests : Fresh
{
    /// <summary>
    /// Prefix of the popup forms' scene paths, which start at the scene root.
    /// </summary>
    private const string Popups = "/PopupUI/Anchor/";

    [Fact]
    public void MapsEndlessButtonSellsItemsForCoinsAndStartSpendsPowerForAnEndlessRun()
    {
        Veteran(4);
        // Values are compared with SALT added, so this gives 6000 coins; the two items bought
        // below leave 1000, so together they cost 5000.
        PlayerData.UpdateCoins(PlayerData.SALT + 6000);
        Facade.Instance.SendNotification(Notifications.SHOW_BIGMAP_FORM);
        Program.Click("/MainUI/Anchor/UIBigMapForm/Endless");
        UIEndlessReadyForm ready = Form<UIEndlessReadyForm>(Popups + "UIEndlessReadyForm");
        Assert.True(MainUIMediator.isCurrentTransform(ready.trans));

        Program.Click(Popups + "UIEndlessReadyForm/Radar");
        Program.Click(Popups + "UIEndlessReadyForm/StartSprint");
        Assert.Equal(PlayerData.SALT + 1000, PlayerData.Coins);
        Assert.Equal(PlayerData.SALT + 1, PlayerData.EndlessRadars);
        // One start sprint was bought, so its count label reads 1.
        Assert.Equal("1", Form<UILabel>(Popups + "UIEndlessReadyForm/StartSprint/Animation/Dot/Num").text);

        Program.Click(Popups + "UIEndlessReadyForm/Start");
        Engine.Run(3.5f);

        Assert.Equal(GameConfig.SCENE_GAME, Engine.loadedScene);
        Assert.Equal(Game.GameMode.Endless, Game.gameMode);
        // The run takes the bought items with it.
        Assert.Equal(PlayerData.SALT, PlayerData.EndlessRadars);
        Assert.True(Player.GetInstance().UseRadar && Player.GetInstance().UseStartSprint);
        Assert.Empty(Engine.errors);
        // Rereads the file, so the checks below see what was saved rather than only what is held
        // in memory.
        PlayerPrefs.Reload();
        Assert.Equal(PlayerData.SALT + 1000, PlayerPrefs.GetInt("coins"));
        Assert.Equal(PlayerData.SALT + 25, PlayerPrefs.GetInt("power"));
    }

    [Fact]
    public void LostEndlessRunShowsResultsSavesTheBestScoreAndSubmitsItToTheBoard()
    {
        Veteran(4);
        Game.gameMode = Game.GameMode.Endless;
        // A role's 5% coin bonus and a drawn 10% coin bonus add up.
        Player.ChoseRoleId = 2;
        Player.GetInstance().RandomAdditionId = 1;
        Player.GetInstance().InitEndless();
        Assert.Equal(15f, Player.GetInstance().CoinsAddition);
        EndlessRunLost();

        UIEndlessCompleteForm results = Form<UIEndlessCompleteForm>(Popups + "UIEndlessCompleteForm");
        Assert.True(GameUIMediator.isCurrentTransform(results.trans));
        // Stored values carry SALT, so subtracting it gives the score as the labels show it.
        int best = PlayerData.EndlessBestScore - PlayerData.SALT;
        Assert.True(best > 0);
        Assert.Equal(best.ToString(), Form<UILabel>(Popups + "UIEndlessCompleteForm/BestScore/Animation/Num").text);

        Program.Click(Popups + "UIEndlessCompleteForm/OpenSubmitDlg");
        Form<UIInput>(Popups + "UIEndlessCompleteForm/SubmitDlg/InputName").value = "Ace";
        Program.Click(Popups + "UIEndlessCompleteForm/SubmitDlg/Submit");
        Engine.Run(0.1f);
        UIRankForm rank = Form<UIRankForm>(Popups + "UIRankForm");
        Assert.True(GameUIMediator.isCurrentTransform(rank.trans));
        Assert.Equal(best.ToString(), Form<UILabel>(Popups + "UIRankForm/RankBar/Animation/Score").text);

        Reread();
        Assert.Equal(PlayerData.SALT + best, PlayerData.EndlessBestScore);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void VipGiftClaimedAfterTheCountAddsTheRunsScoreToTheScoreMissionOnce()
    {
        Veteran(4);
        PlayerData.UpdateIsVip(true);
        Game.gameMode = Game.GameMode.Endless;
        Player.GetInstance().InitEndless();
        EndlessRunLost();
        // Daily mission slot 7 follows the score: after one run it holds the same SALT-carrying
        // value as the best score.
        Assert.True(PlayerData.DailyMissionProgressArr[7] > PlayerData.SALT);
        Assert.Equal(PlayerData.EndlessBestScore, PlayerData.DailyMissionProgressArr[7]);

        // The gift restarts the count, which ends again.
        Program.Click(Popups + "UIEndlessCompleteForm/VIP/VIPGift1/VIPGift1");
        Engine.Run(4f);

        // Still equal after the gift's second count, so the run's score was not added again.
        Assert.Equal(PlayerData.EndlessBestScore, PlayerData.DailyMissionProgressArr[7]);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TitlesRankButtonShowsThePlayersOwnRowBelowABetterPlayer()
    {
        // Seeds the stored board with a rival at 900 above the local player at 300, so the
        // player's own row shows rank 2.
        PlayerPrefs.SetString("IvyStandIn.LeaderBoard",
            "[{\"id\":\"rival\",\"n\":\"Rival\",\"s\":900},{\"id\":\"local-player\",\"n\":\"Ace\",\"s\":300}]");
        Lobby();
        Engine.Run(0.5f);

        Program.Click("/MainUI/Anchor/UIMainForm/Rank");
        Engine.Run(0.1f);

        UIRankForm rank = Form<UIRankForm>(Popups + "UIRankForm");
        Assert.True(MainUIMediator.isCurrentTransform(rank.trans));
        Assert.Equal("2", Form<UILabel>(Popups + "UIRankForm/RankBar/Animation/RankId").text);
        Assert.Equal("Ace", Form<UILabel>(Popups + "UIRankForm/RankBar/Animation/Name").text);
        Assert.Equal("300", Form<UILabel>(Popups + "UIRankForm/RankBar/Animation/Score").text);
        Assert.Empty(Engine.errors);
    }

    /// <summary>An endless run started as the map's Start does, lost, its revive declined, up to its results.</summary>
    private static void EndlessRunLost()
    {
        Facade.Instance.SendNotification((int)NotificationEnum.START_ENDLESS);
        Engine.Run(13.5f);
        // The blank scene fires no trigger: obstacles are laid just ahead of the car until its lives are gone.
        Crash();
        Engine.Run(0.5f);
        // Close on the revive form declines the revive; the 4 seconds that follow let the results
        // form come up.
        Program.Click(Popups + "UIReviveForm/Close");
        Engine.Run(4f);
    }
}
