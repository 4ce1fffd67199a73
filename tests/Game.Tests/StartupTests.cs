using System.Reflection;
using UnityEngine;
using Xunit;

public class StartupTests : Fresh
{
    [Fact]
    public void GuideFlagSurvivesAFreshLoadOfTheStore()
    {
        LocalDB.updateGuide(false);
        PlayerPrefs.Reload();
        typeof(LocalDB).GetField("hasInit", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        LocalDB.forceGuide = true;

        LocalDB.Init();

        Assert.False(LocalDB.forceGuide);
    }

    [Fact]
    public void DelayInvokeRunsOnlyOnceItsDelayHasPassed()
    {
        int runs = 0;
        DelayInvoke.delayDo(() => runs++, 1f);

        Engine.Run(0.9f);
        Assert.Equal(0, runs);
        Engine.Run(0.2f);
        Assert.Equal(1, runs);
        Engine.Run(1f);
        Assert.Equal(1, runs);
    }
}
