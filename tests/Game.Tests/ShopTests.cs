/*
 * Drives the garage screens through simulated clicks and checks coin spending on cars, pet draws,
 * shop items, power and coin packs. Each test starts from OpenGarage, clicks a path under the main
 * or popup UI, advances time with Engine.Run, and checks both the labels and PlayerData. Stored
 * coins and power carry PlayerData.SALT, so every expected store value adds it, while labels show
 * plain numbers. Tests that call Reread check PlayerData again after it, so a grant or charge is
 * expected to hold there too.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests : Fresh
{
    private const string Popups = "/PopupUI/Anchor/";
    private const string Garage = "/MainUI/Anchor/UISelectCarForm/";

    /// <summary>
    /// A veteran's garage overview, entered by the title's Start, with that many coins and that much
    /// power saved; today's sign-in reward and the six-hourly free draw are already taken, so no
    /// popup comes up over it.
    /// </summary>
    private static void OpenGarage(int coins, int power = 30)
    {
        Veteran(2);
        // The sign day is stored as today's whole day count plus SALT, so today's reward counts as
        // taken.
        PlayerData.UpdateLastSignDay(new TimeSpan(DateTime.Today.Ticks).TotalDays + PlayerData.SALT);
        // The free-draw time is stored as the current tick count plus SALT, which marks the free
        // draw as used.
        PlayerData.UpdateLotteryFreeTime(DateTime.Now.Ticks + PlayerData.SALT);
        PlayerData.UpdateCoins(PlayerData.SALT + coins);
        PlayerData.UpdatePower(PlayerData.SALT + power);
        // Saving before Start makes the coins and power written above part of the stored state the
        // garage loads.
        PlayerData.SavaData();
        Program.Click("/MainUI/Anchor/UIMainForm/Start");
        // Three seconds covers the move from the title into the garage.
        Engine.Run(3f);
    }

    [Fact]
    public void GarageUnlocksACoinCarOnlyWithEnoughCoinsAndUpgradesIt()
    {
        OpenGarage(50000);
        Program.Click(Garage + "Cars");
        Engine.Run(1f);
        Program.Click(Garage + "RightArrow");
        Engine.Run(1f);
        // The car right of the first one is index 1, priced at 80000 coins, above the 50000 given.
        Assert.Equal("80000金币/8元解锁", Form<UILabel>(Garage + "Unlock/Label").text);

        // Too few coins: the car falls back to its paid unlock, which answers unpaid.
        Program.Click(Garage + "Unlock");
        Engine.Run(0.1f);
        Assert.Equal(PlayerData.SALT + 50000, PlayerData.Coins);
        Assert.True(PlayerData.IsCarLocked(1));

        // 90000 coins cover the 80000 price, leaving the 10000 checked below.
        PlayerData.UpdateCoins(PlayerData.SALT + 90000);
        Program.Click(Garage + "Unlock");
        Engine.Run(1f);
        Reread();
        Assert.False(PlayerData.IsCarLocked(1));
        Assert.Equal(PlayerData.SALT + 10000, PlayerData.Coins);

        Program.Click(Garage + "UpgradeCar");
        Engine.Run(1f);
        const string speed = Popups + "UIUpgradeCarForm/Speed/Speed/Upgrade/Upgrade";
        // The price is read from the Cost label, so the test follows whatever the first speed
        // level costs.
        int cost = int.Parse(Form<UILabel>(speed + "/Cost").text);
        Program.Click(speed);

        Reread();
        // A single click raises the speed ability from 0 to 1.
        Assert.Equal(1, PlayerData.GetCarAbilityLevel(1, (int)DTCarsData.CarsAbility.Speed));
        Assert.Equal(PlayerData.SALT + 10000 - cost, PlayerData.Coins);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void CoinDrawTakes5000AndSavesThePetAndTooFewCoinsBringUpTheBuyCoinsForm()
    {
        // 6000 coins pay for one 5000-coin draw and leave 1000.
        OpenGarage(6000);
        Program.Click(Garage + "Pets");
        Engine.Run(1f);
        // A seed whose draw (a table, then a reward) is pet 0, still locked.
        UnityEngine.Random.source = new System.Random(7);
        Program.Click(Popups + "UILotteryForm/Lottery");
        Engine.Run(2f);
        // Pet 0 is identified by its name in the result panel.
        Assert.Equal(PetsData.Instance.AllPetsData[0].Name, Form<UILabel>(Popups + "UILotteryForm/ShowResult/ShowResult/PetInfo/PetName").text);

        // The 1000 coins left are too few for another draw.
        Program.Click(Popups + "UILotteryForm/ShowResult/ShowResult/CloseResult");
        // No time passes after this click, so the switch to the buy-coins form happens within the
        // click itself.
        Program.Click(Popups + "UILotteryForm/Lottery");
        Assert.False(Form<UILotteryForm>(Popups + "UILotteryForm").gameObject.activeSelf);
        Assert.True(MainUIMediator.isCurrentTransform(Form<UIBuyCoinsForm>(Popups + "UIBuyCoinsForm").trans));
        // The refused draw takes no coins.
        Assert.Equal(PlayerData.SALT + 1000, PlayerData.Coins);

        Reread();
        Assert.False(PlayerData.IsPetLocked(0));
        Assert.Equal(PlayerData.SALT + 1000, PlayerData.Coins);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ShopItemUpgradeTakesItsPriceAndSavesTheLevel()
    {
        OpenGarage(2500);
        Program.Click(Garage + "Shop");
        Engine.Run(1f);
        const string upgrade = Popups + "UIShopForm/ItemsView/ItemBar1/Animation/Upgrade1";
        // ItemBar1 is item 0, and its 1000 price from 2500 leaves 1500.
        Assert.Equal("1000", Form<UILabel>(upgrade + "/Num").text);

        Program.Click(upgrade);

        Reread();
        Assert.Equal(1, PlayerData.GetItemsUpgradelevel(0));
        Assert.Equal(PlayerData.SALT + 1500, PlayerData.Coins);
    }

    [Fact]
    public void PowerBoughtWithCoinsFillsUpAndAnUnpaidCoinPackGrantsNothing()
    {
        OpenGarage(12000, 10);
        Program.Click(Garage + "TopBar/AddLife");
        Engine.Run(1f);
        Program.Click(Popups + "UIBuyPowerForm/Buy");
        Engine.Run(1f);
        // Buying power from 10 fills it to 30.
        Assert.Equal("30", Form<UILabel>(Garage + "TopBar/LifeLabel").text);
        // 12000 less 10000 spent on power shows 2000.
        Assert.Equal("2000", Form<UILabel>(Garage + "TopBar/CoinLabel").text);

        Program.Click(Garage + "TopBar/BuyCoin");
        Engine.Run(1f);
        Program.Click(Popups + "UIBuyCoinsForm/Buy");
        Engine.Run(0.1f);
        // After the unpaid purchase, the buy-coins form is still the current form.
        Assert.True(MainUIMediator.isCurrentTransform(Form<UIBuyCoinsForm>(Popups + "UIBuyCoinsForm").trans));
        Assert.Equal(PlayerData.SALT + 2000, PlayerData.Coins);

        Reread();
        Assert.Equal(PlayerData.SALT + 30, PlayerData.Power);
        Assert.Equal(PlayerData.SALT + 2000, PlayerData.Coins);
    }
}
