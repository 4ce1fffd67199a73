/*
 * Plays levels through to their end screens. It covers a won race with its victory form, a lost
 * race with the revive form's paid and unpaid Continue, a failed billing in the roles gift, and a
 * treasure box opened after the race. Each test enters through Fresh's Veteran and Race helpers
 * and moves the race on with Engine runs and pooled items placed ahead of the car. It then checks
 * the current popup under GameUIMediator, and after Reread, what the save keeps.
 */
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

public class RaceEndTests : Fresh
{
    /// <summary>
    /// Root path under which the race's popup forms are found.
    /// </summary>
    private const string Popups = "/PopupUI/Anchor/";

    /// <summary>
    /// Drives on. As the car leaves a segment, that segment's flag meets the car's recycle collider
    /// "Cycle", which lays the next segment: the end segment once the level's mission is done.
    /// </summary>
    private static void DriveToTheEnd()
    {
        // A new object named Cycle supplies the collider passed to each flag's trigger.
        Collider cycle = new GameObject("Cycle").collider;
        // The loop stops when the car shows the end, or after 5000 frames, so a race that never
        // reaches the end cannot hang the test.
        for (int frames = 0; !PlayerCar.showEnd && frames < 5000; frames++)
        {
            Scene on = PlayerCar.instance.getCurScene();
            Engine.Tick();
            Scene now = PlayerCar.instance.getCurScene();
            // There is nothing to lay until the car has moved into another segment.
            if (now == on) continue;
            // The segment just left gets a SceneFlag, and its trigger is sent by hand to lay the
            // next segment.
            Engine.Send(now.preScene.gameObject.AddComponent<SceneFlag>(), "OnTriggerEnter", cycle);
            // The next segment becomes the end once Game.levelComplete is set.
            now.nextScene.isEnd = Game.levelComplete;
        }
    }

    [Fact]
    public void WinningLevelTwoShowsItsStarsPaysItsMissionAndSavesLevelThreeUnlocked()
    {
        Veteran(2);
        Race(1);
        // Coins are read before the race so the mission's pay can be checked after Reread.
        int coins = PlayerData.Coins;

        DriveToTheEnd();
        // The finish item placed ahead of the car ends the race.
        Ahead("Finish", 0).updateState();
        Engine.Run(1f);
        // The rider's cheer clip ends with its animation event.
        PlayerCar.instance.carBody.Find("Man0(Clone)/Body").gameObject.AddComponent<ManAnimEvent>().huanhuOver();

        UIVictoryForm victory = Form<UIVictoryForm>(Popups + "UIVictoryForm");
        Assert.True(victory.gameObject.activeSelf);
        Assert.True(GameUIMediator.isCurrentTransform(victory.trans));
        // Only the distance mission (700 m) is done: one star of three.
        Assert.Equal(Color.white, Form<UISprite>(Popups + "UIVictoryForm/Target/Star1/Animation/Star").color);
        Assert.Equal(Color.black, Form<UISprite>(Popups + "UIVictoryForm/Target/Star2/Animation/Star").color);
        Assert.Equal(Color.black, Form<UISprite>(Popups + "UIVictoryForm/Target/Star3/Animation/Star").color);
        // Reloads the saved store so the checks below hold for the next run, not only in memory.
        Reread();
        // The distance mission pays 200 coins.
        Assert.Equal(coins + 200, PlayerData.Coins);
        Assert.True(PlayerData.IsMissionComplete(1, 0));
        // Level index 2, the third level, is now saved unlocked.
        Assert.False(PlayerData.IsLevelLocked(2));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LostRaceRevivesForFiveThousandCoinsAndWithFewerOpensTheCoinShopThenTheFailedForm()
    {
        Veteran(2);
        // 6000 coins cover one 5000-coin revive and leave 1000, which is too few for a second.
        PlayerData.UpdateCoins(PlayerData.SALT + 6000);
        Race(1);
        Crash();
        UIReviveForm revive = Form<UIReviveForm>(Popups + "UIReviveForm");
        Assert.True(GameUIMediator.isCurrentTransform(revive.trans));

        revive.OnClick(GameObject.Find(Popups + "UIReviveForm/Continue"));
        Engine.Run(0.5f);
        // The revive took 5000 coins.
        Assert.Equal(PlayerData.SALT + 1000, PlayerData.Coins);
        Assert.False(revive.gameObject.activeSelf);
        Assert.False(PlayerCar.failed);
        Assert.Equal(DTCarsData.Instance.carsData[Player.ChoseCarId].Life + 9527, UIGameForm.Instance.GameLife);

        // The next race, lost with 1000 coins: Continue takes nothing and offers coins instead.
        Race(1);
        Crash();
        revive = Form<UIReviveForm>(Popups + "UIReviveForm");
        revive.OnClick(GameObject.Find(Popups + "UIReviveForm/Continue"));
        // No coins are taken when too few are left.
        Assert.Equal(PlayerData.SALT + 1000, PlayerData.Coins);
        // The car stays failed, and the coin shop opens over the revive form.
        Assert.True(PlayerCar.failed);
        UIBuyCoinsForm buyCoins = Form<UIBuyCoinsForm>(Popups + "UIBuyCoinsForm");
        Assert.True(GameUIMediator.isCurrentTransform(buyCoins.trans));

        buyCoins.OnClick(GameObject.Find(Popups + "UIBuyCoinsForm/Close"));
        // Closing the coin shop returns to the revive form, and closing that shows the failed
        // form.
        Assert.True(GameUIMediator.isCurrentTransform(revive.trans));
        revive.OnClick(GameObject.Find(Popups + "UIReviveForm/Close"));
        UIFailedForm failed = Form<UIFailedForm>(Popups + "UIFailedForm");
        Assert.True(failed.gameObject.activeSelf);
        Assert.True(GameUIMediator.isCurrentTransform(failed.trans));
    }

    [Fact]
    public void UnpaidRolesGiftInTheRaceGrantsNothingAndKeepsItsBuyButton()
    {
        Race(1);
        Facade.Instance.SendNotification((int)NotificationEnum.UI_ROLE_CAR_GIFT);
        UIRolesGiftForm gift = Form<UIRolesGiftForm>(Popups + "UIRolesGiftForm");
        // The failure handler resumes an interrupted offer flow.
        RecommendManager.IsRecommend = true;
        // The form takes taps 2 s after it shows.
        Engine.Run(2.1f);

        gift.OnClick(GameObject.Find(Popups + "UIRolesGiftForm/DoBilling"));
        Engine.Run(0.1f);

        // All three roles stay locked after the failed billing.
        Assert.True(PlayerData.IsRoleLocked(1));
        Assert.True(PlayerData.IsRoleLocked(2));
        Assert.True(PlayerData.IsRoleLocked(3));
        // The buy button stays in place for another try.
        Assert.True(GameObject.Find(Popups + "UIRolesGiftForm/DoBilling").activeSelf);
        Assert.False(RecommendManager.IsRecommend);
        Assert.True(GameUIMediator.isCurrentTransform(gift.trans));
    }

    [Fact]
    public void TreasureBoxPickedUpInTheRaceOpensAtItsEndAndItsRewardIsSaved()
    {
        // A new player's first box, in level 1 with level 2 still locked, holds one pet card.
        Veteran(1);
        Race(0);
        // The box is picked up before the crash; it opens only after the revive form is closed.
        Ahead("Box", 0).updateState();
        Crash();
        // Closing the revive form without reviving moves on to the box form.
        Form<UIReviveForm>(Popups + "UIReviveForm").OnClick(GameObject.Find(Popups + "UIReviveForm/Close"));
        UIStarRewardForm box = Form<UIStarRewardForm>(Popups + "UIStarRewardForm");
        Assert.True(GameUIMediator.isCurrentTransform(box.trans));

        box.OnClick(GameObject.Find(Popups + "UIStarRewardForm/OpenBox"));
        // Two seconds let the box finish opening before its label is read.
        Engine.Run(2f);

        Assert.Equal(9527, UIGameForm.Instance.ItemBoxAmount);
        Assert.Equal("宠物抽奖卡x1", Form<UILabel>(Popups + "UIStarRewardForm/Info").text);
        // Reread confirms that the card was saved, not only shown.
        Reread();
        Assert.Equal(PlayerData.SALT + 1, PlayerData.PetLotteryCards);
    }
}
