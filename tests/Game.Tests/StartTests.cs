/*
 * Checks the path from the splash scene to the title, and from the title's Start button into the
 * first race for a player with no progress.
 */
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

public class StartTests : Fresh
{
    [Fact]
    public void SplashLoadsPastItsLoadingTimeIntoTheTitle()
    {
        // The loading form reads these static fields, so they must be set before the splash scene
        // loads.
        UILoadingForm.LoadSceneName = GameConfig.SCENE_MAIN_UI;
        UILoadingForm.LoadFormId = Notifications.SHOW_MAIN_FORM;
        Engine.LoadScene(Scenes.Splash);
        // 3.5 seconds runs past the splash's loading time.
        Engine.Run(3.5f);

        Assert.Equal(GameConfig.SCENE_MAIN_UI, Engine.loadedScene);
        Assert.True(Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName));
        Assert.True(Form<UIMainForm>("/MainUI/Anchor/UIMainForm").gameObject.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TitleStartTakesANewPlayerIntoTheTutorialRace()
    {
        Lobby();
        // Marking level 1 as locked makes the player new, so Start opens level 0, the tutorial.
        PlayerData.UpdateLevels(1, PlayerData.LEVEL_DATA_STATE, PlayerData.LEVEL_LOCKED);
        Engine.Run(0.5f);

        Form<UIMainForm>("/MainUI/Anchor/UIMainForm").OnClick(GameObject.Find("/MainUI/Anchor/UIMainForm/Start"));
        Engine.Run(3.5f);

        Assert.Equal(GameConfig.SCENE_GAME, Engine.loadedScene);
        Assert.Equal(0, Game.curLevelId);
        Assert.True(Form<UIGameForm>("/GameUI/Anchor/UIGameForm").gameObject.activeInHierarchy);
    }
}
