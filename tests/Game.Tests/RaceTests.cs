/*
 * Checks rules of a running race: which items reach the car, when an obstacle costs a life, and
 * which popups come back when a popup above them closes. It also covers leaving for the title from
 * the menu and pausing when the app is left. Items are placed with Fresh's Ahead helper just ahead
 * of the car and their updateState is called directly, so each pickup or hit happens at once
 * without driving.
 */
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

public class RaceTests : Fresh
{
    private const string Popups = "/PopupUI/Anchor/";

    [Fact]
    public void CoinOnTheCarsLaneIsTakenAndOneOnAnotherLaneIsNot()
    {
        Race(1);
        int coins = UIGameForm.Instance.GameCoins;

        // Lane 0 puts the coin on the car's own lane.
        Ahead("Coin2", 0).updateState();
        Assert.Equal(coins + 1, UIGameForm.Instance.GameCoins);

        // Lane 1 is one road width to the right, so the count stays where it was.
        Ahead("Coin2", 1).updateState();
        Assert.Equal(coins + 1, UIGameForm.Instance.GameCoins);
    }

    [Fact]
    public void ObstacleCostsALifeUnlessTheCarIsShieldedOrSprinting()
    {
        Race(1);
        Engine.Run(6f);
        PlayerCar car = PlayerCar.instance;
        int life = UIGameForm.Instance.GameLife;

        // A full nitro gauge fires the sprint; an empty one ends it.
        UIGameForm.Instance.UpdateGas(UIGameForm.Instance.MaxGasProgress);
        // While sprinting, the car meets the obstacle and keeps its life.
        Ahead("Obstacle", 0).updateState();
        Assert.Equal(life, UIGameForm.Instance.GameLife);
        UIGameForm.Instance.UpdateGas(-UIGameForm.Instance.MaxGasProgress);

        // Each hit, and a sprint's end, leaves the car blinking for 3 s, when nothing costs a life.
        Engine.Run(3.5f);
        // The shield takes the next hit and is spent by it.
        car.useShield(true);
        Ahead("Obstacle", 0).updateState();
        Assert.Equal(life, UIGameForm.Instance.GameLife);
        Assert.False(PlayerCar.shieldState);

        Engine.Run(3.5f);
        // Unshielded and no longer blinking, the car loses one life to the hit.
        Ahead("Obstacle", 0).updateState();
        Assert.Equal(life - 1, UIGameForm.Instance.GameLife);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ClosingAPopupShowsAgainOnlyTheFiveResultFormsBeneath()
    {
        Race(1);
        UIRecommendForm recommend = Form<UIRecommendForm>(Popups + "UIRecommendForm");
        UIUpgradeCarForm upgrade = Form<UIUpgradeCarForm>(Popups + "UIUpgradeCarForm");
        UIVictoryForm victory = Form<UIVictoryForm>(Popups + "UIVictoryForm");

        Facade.Instance.SendNotification((int)NotificationEnum.UI_RECOMMEND);
        // The recommend form hides itself, so it lies hidden beneath the upgrade form.
        recommend.Hide();
        Facade.Instance.SendNotification((int)NotificationEnum.UI_UPGRADE_CAR);
        Assert.True(GameUIMediator.isCurrentTransform(upgrade.trans));
        Facade.Instance.SendNotification(Notifications.CLOSE_UPGRADE_CAR_FORM);
        // Closing the upgrade form makes recommend current again but leaves it hidden, because
        // recommend is not shown again as a result form is.
        Assert.True(GameUIMediator.isCurrentTransform(recommend.trans));
        Assert.False(recommend.gameObject.activeSelf);

        // Recommend is closed, and the victory form is shown and then hidden, to test a result
        // form lying beneath.
        GameUIMediator.ClosePopupUI(recommend.trans);
        Facade.Instance.SendNotification((int)NotificationEnum.UI_GAMECOMPLETE);
        victory.Hide();
        Facade.Instance.SendNotification((int)NotificationEnum.UI_UPGRADE_CAR);
        Facade.Instance.SendNotification(Notifications.CLOSE_UPGRADE_CAR_FORM);
        Assert.True(GameUIMediator.isCurrentTransform(victory.trans));
        // The victory form is shown again when the popup above it closes.
        Assert.True(victory.gameObject.activeSelf);
    }

    [Fact]
    public void MenuLeavesTheRaceForTheTitle()
    {
        Race(1);

        Facade.Instance.SendNotification((int)Game.GameAction.ReturnToMenu);
        // ReturnToMenu removes the race's mediator at once, before the scene change runs.
        Assert.False(Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName));
        Engine.Run(3.5f);

        Assert.Equal(GameConfig.SCENE_MAIN_UI, Engine.loadedScene);
        // After the load, the title form is the current one in the lobby.
        Assert.True(MainUIMediator.isCurrentTransform(Form<UIMainForm>("/MainUI/Anchor/UIMainForm").trans));
    }

    [Fact]
    public void LeavingTheAppPausesALiveRaceButNotItsCountdown()
    {
        Veteran(2);
        Race(1);
        UIPauseForm pause = Form<UIPauseForm>(Popups + "UIPauseForm");

        // The engine may send the message without its argument.
        Engine.Send(UIGameForm.Instance, "OnApplicationPause");
        Assert.False(pause.gameObject.activeSelf);

        // After five seconds the race is live, and the same message opens the pause form and sets
        // IsGamePause.
        Engine.Run(5f);
        Engine.Send(UIGameForm.Instance, "OnApplicationPause");
        Assert.True(GameUIMediator.isCurrentTransform(pause.trans));
        Assert.True(UIGameForm.IsGamePause);
    }
}
