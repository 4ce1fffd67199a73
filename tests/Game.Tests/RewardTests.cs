using System;
using System.IO;
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

public class RewardTests : Fresh
{
    private const string Popups = "/PopupUI/Anchor/";
    private const string Garage = "/MainUI/Anchor/UISelectCarForm/";

    [Fact]
    public void SignPaysTodaysRewardOnceADayAndTheNextDayTheNextDaysReward()
    {
        Veteran(2);
        // The garage offers the day's sign-in a second after it comes up.
        Facade.Instance.SendNotification(Notifications.SHOW_SELECTCAR_FORM);
        Engine.Run(1.5f);
        UIDailyRewardForm daily = Form<UIDailyRewardForm>(Popups + "UIDailyRewardForm");
        Assert.True(MainUIMediator.isCurrentTransform(daily.trans));

        // Sign asks the server's day first; the grant comes with its answer.
        Program.Click(Popups + "UIDailyRewardForm/Sign");
        Assert.Equal(PlayerData.SALT, PlayerData.Coins);
        Engine.Run(1f);
        Program.Click(Popups + "UIDailyRewardForm/Sign");
        Engine.Run(1f);
        Assert.Equal(PlayerData.SALT + 500, PlayerData.Coins);
        Program.Click(Popups + "UIDailyRewardForm/CloseReward");

        // Opened again the same day, it offers no sign.
        Program.Click(Garage + "Sign");
        Assert.True(daily.gameObject.activeSelf);
        Assert.False(GameObject.Find(Popups + "UIDailyRewardForm/Sign").activeSelf);
        Program.Click(Popups + "UIDailyRewardForm/Close");

        // The device's date moved a day on: the local sign day is a day back, but the server's day is not.
        PlayerData.UpdateLastSignDay(PlayerData.LastSignDay - 1);
        Program.Click(Garage + "Sign");
        Assert.Equal("第 2 天", Form<UILabel>(Popups + "UIDailyRewardForm/SignProgress/SignProgress/Label").text);
        Program.Click(Popups + "UIDailyRewardForm/Sign");
        Engine.Run(4f);
        Assert.Equal(PlayerData.SALT + 500, PlayerData.Coins);
        Program.Click(Popups + "UIDailyRewardForm/Close");

        // The next day on the server too.
        PlayerData.UpdateHLServerLastSignDay(PlayerData.HLServer_LastSignDay - 1);
        Program.Click(Garage + "Sign");
        Program.Click(Popups + "UIDailyRewardForm/Sign");
        Engine.Run(1f);

        Assert.Equal(PlayerData.SALT + 1000, PlayerData.Coins);
        Assert.Equal(PlayerData.SALT + 2, PlayerData.DailyRewardProgress);
    }

    [Fact]
    public void DrawRaisesItsMissionAndADueChestPaysOnceWhileNoneDueTakesNoTap()
    {
        Veteran(2);
        // Gaining 2000 coins is a mission of its own: 10 of the 20 points the first chest needs.
        PlayerData.UpdateCoins(PlayerData.SALT + 2000);
        Facade.Instance.SendNotification(Notifications.SHOW_SELECTCAR_FORM);
        Facade.Instance.SendNotification(Notifications.SHOW_LOTTERY_FORM);
        // A new player's first draw is free.
        Program.Click(Popups + "UILotteryForm/Lottery");

        Facade.Instance.SendNotification(Notifications.SHOW_DAILY_MISSION_FORM);
        const string missions = Popups + "UIDailyMissionForm/ReadyBG/";
        Assert.Equal("1/1", Form<UILabel>(missions + "MissionList/list7/Num").text);
        Assert.Equal("20", Form<UILabel>(missions + "ActivityBar/NowActivitNum").text);
        int coins = PlayerData.Coins;

        Program.Click(missions + "MissionGetBtn");
        Assert.Equal(coins + 500, PlayerData.Coins);
        Assert.Equal(PlayerData.SALT + 20, PlayerPrefs.GetInt(PlayerData.DAILY_ACTIVENESS));

        // The next chest needs 40 points: the button is switched off and a tap pays nothing.
        Program.Click(missions + "MissionGetBtn");
        Assert.False(GameObject.Find(missions + "MissionGetBtn").collider.enabled);
        Assert.Equal(coins + 500, PlayerData.Coins);
        Assert.Equal(PlayerData.SALT + 20, PlayerData.DailyActiveness);
    }

    [Fact]
    public void DueTimeRewardPaysAndTheTimerStartsAgainForTheNext()
    {
        Veteran(2);
        // The first reward is due after 300 s of play: its timer starts now with 290 s saved from before.
        PlayerData.UpdateTimeRewardGetTimePoint((int)Time.time + PlayerData.SALT);
        PlayerData.UpdateTimeRewardInterval(PlayerData.SALT + 290);
        Facade.Instance.SendNotification(Notifications.SHOW_BIGMAP_FORM);
        Program.Click("/MainUI/Anchor/UIBigMapForm/TimeReward");
        const string reward = Popups + "UITimeRewardForm/TimeReward/TimeReward/";
        GameObject get = GameObject.Find(reward + "GetTimeReward");
        Assert.False(get.collider.enabled);

        // It pays 300 coins and a score addition.
        Engine.Run(10f);
        Assert.True(get.collider.enabled);
        Program.Click(reward + "GetTimeReward");

        Assert.Equal(PlayerData.SALT + 300, PlayerData.Coins);
        Assert.Equal(PlayerData.SALT + 1, PlayerData.EndlessScoreAddition);
        Assert.Equal(PlayerData.SALT + 1, PlayerPrefs.GetInt(PlayerData.TIME_REWARD_PROGRESS));
        Assert.False(get.collider.enabled);
        Assert.Equal("x500", Form<UILabel>(reward + "CoinIcon/CoinsNum").text);
    }

    [Fact]
    public void ClaimedMailGrantsItsRewardAndLeavesTheSavedMails()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "[{\"id\":0,\"count\":800,\"desc\":\"coins\"},{\"id\":2,\"count\":3,\"desc\":\"radars\"}]");
        Environment.SetEnvironmentVariable("IVY_MAIL_FILE", file);
        try
        {
            // The title asks for mail on a run's first start.
            Lobby();
            Engine.Tick();
            Assert.Equal(2, PlayerData.GetMailRewardCount());
            Facade.Instance.SendNotification(Notifications.SHOW_SELECTCAR_FORM);
            Facade.Instance.SendNotification(Notifications.SHOW_GIFT_CENTER_FORM);

            Program.Click(Popups + "UIGiftCenterForm/MailListView/MailListView/MailRewardBar1/bg/GetBtn");

            Assert.Equal(PlayerData.SALT + 3, PlayerData.EndlessRadars);
            Assert.Equal(PlayerData.SALT, PlayerData.Coins);
            PlayerPrefs.Reload();
            Assert.Equal("[{\"id\":0,\"count\":800,\"desc\":\"coins\"}]", PlayerPrefs.GetString(PlayerData.MAIL_REWARD_JSON));
        }
        finally
        {
            Environment.SetEnvironmentVariable("IVY_MAIL_FILE", null);
            File.Delete(file);
        }
    }
}
