using System;
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

public class SaveTests : Fresh
{
    [Fact]
    public void SoundAndMusicSwitchedOffOnTheTitleStayOffAfterARestart()
    {
        Lobby();
        Engine.Run(1f);
        Program.Click("/MainUI/Anchor/UIMainForm/Setting");
        Program.Click("/MainUI/Anchor/UIMainForm/Setting/Sound");
        Program.Click("/MainUI/Anchor/UIMainForm/Setting/Music");

        Restart();

        Assert.False(PlayerData.IsSoundOn);
        Assert.False(PlayerData.IsMusicOn);
    }

    [Fact]
    public void CoinsAndAnUnlockedCarSurviveARestart()
    {
        Lobby();
        PlayerData.UpdateCoins(PlayerData.SALT + 1234);
        PlayerData.UnlockCar(3);

        Restart();

        Assert.Equal(PlayerData.SALT + 1234, PlayerData.Coins);
        Assert.False(PlayerData.IsCarLocked(3));
    }

    /// <summary>Leaves the game with 20 power, the last point gained the given seconds ago, and starts it again.</summary>
    private static void ComeBackAfter(int seconds, bool vip)
    {
        PlayerData.UpdateIsVip(vip);
        PlayerData.UpdatePower(PlayerData.SALT + 20);
        PlayerData.UpdatePowerRemainderSecends(PlayerData.SALT);
        PlayerData.UpdateLastUpdatePowerTime(DateTime.Now.Ticks - seconds * TimeSpan.TicksPerSecond);
        Restart();
    }

    [Fact]
    public void PowerRegainedWhileAwayIsCountedOnceARun()
    {
        Lobby();
        // A point each 600 s: 1,300 s away give 2, with 100 s towards the next.
        ComeBackAfter(1300, false);
        Assert.Equal(PlayerData.SALT + 22, PlayerData.Power);

        // 250 s more in the lobby, on the clock too, then a race: those seconds are not counted again.
        Engine.Run(250f);
        PlayerData.UpdateLastUpdatePowerTime(PlayerData.LastUpdatePowerTime - 250 * TimeSpan.TicksPerSecond);
        Facade.Instance.SendNotification((int)Game.GameAction.EnterGameScene);
        Engine.Run(3.5f);
        Assert.Equal(GameConfig.SCENE_GAME, Engine.loadedScene);
        Assert.Equal(PlayerData.SALT + 22, PlayerData.Power);

        // A VIP gains a point each 300 s.
        ComeBackAfter(1300, true);
        Assert.Equal(PlayerData.SALT + 24, PlayerData.Power);
    }
}
