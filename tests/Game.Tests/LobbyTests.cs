/*
 * Drives the lobby through notifications on Facade.Instance and through direct OnClick calls. It
 * then checks which popup MainUIMediator holds as current, what PlayerData keeps and whether
 * Engine logged errors. The purchase tests open the garage before the VIP form so the popup has a
 * form beneath it. IvyFacade.PayNextBilling makes the next billing succeed, and the unpaid test
 * leaves it out. The shop test checks that a popup which hid itself to open another is shown again
 * when that other closes.
 */
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

public class LobbyTests : Fresh
{
    /// <summary>
    /// Root path under which GameObject.Find locates each popup form.
    /// </summary>
    private const string Popups = "/PopupUI/Anchor/";

    [Fact]
    public void MapNotificationShowsTheMapAndMakesItCurrent()
    {
        Lobby();
        UIBigMapForm map = Form<UIBigMapForm>("/MainUI/Anchor/UIBigMapForm");

        Facade.Instance.SendNotification(Notifications.SHOW_BIGMAP_FORM);

        Assert.True(map.gameObject.activeSelf);
        Assert.True(MainUIMediator.isCurrentTransform(map.trans));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void UnpaidVipPurchaseGrantsNothingAndTellsTheVipForm()
    {
        Lobby();
        PlayerData.UpdateIsVip(false);
        // The garage is shown first, so the VIP popup is opened from it.
        Facade.Instance.SendNotification(Notifications.SHOW_SELECTCAR_FORM);
        Facade.Instance.SendNotification(Notifications.SHOW_VIP_FORM);
        UIVipForm vip = Form<UIVipForm>(Popups + "UIVipForm");
        // The failure handler resumes an interrupted offer flow.
        RecommendManager.IsRecommend = true;

        vip.OnClick(GameObject.Find(Popups + "UIVipForm/DoBilling"));
        // Gives the billing answer 0.1 s of engine time to be handled before the checks.
        Engine.Run(0.1f);

        Assert.False(PlayerData.IsVip);
        Assert.False(RecommendManager.IsRecommend);
        Assert.True(MainUIMediator.isCurrentTransform(vip.trans));
    }

    [Fact]
    public void PaidVipPurchaseGrantsTheVipPackAndRecordsItsPrice()
    {
        Lobby();
        PlayerData.UpdateIsVip(false);
        float spent = PlayerData.CostMoney;
        Facade.Instance.SendNotification(Notifications.SHOW_SELECTCAR_FORM);
        Facade.Instance.SendNotification(Notifications.SHOW_VIP_FORM);
        // Marks the next billing as paid, so the DoBilling click below succeeds.
        IvyFacade.PayNextBilling();

        Form<UIVipForm>(Popups + "UIVipForm").OnClick(GameObject.Find(Popups + "UIVipForm/DoBilling"));
        Engine.Run(0.1f);

        Assert.True(PlayerData.IsVip);
        Assert.False(PlayerData.IsCarLocked(4));
        // The pack's price of 25 is added to the recorded spending, and car 4 comes unlocked with
        // it.
        Assert.Equal(spent + 25, PlayerData.CostMoney);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ClosingAPopupShowsAgainTheFormThatHidItselfToOpenIt()
    {
        Lobby();
        // Coins are set to PlayerData.SALT, so the Upgrade1 tap opens the coin shop instead of
        // upgrading.
        PlayerData.UpdateCoins(PlayerData.SALT);
        Facade.Instance.SendNotification(Notifications.SHOW_SELECTCAR_FORM);
        Facade.Instance.SendNotification(Notifications.SHOW_SHOP_FORM);
        UIShopForm shop = Form<UIShopForm>(Popups + "UIShopForm");
        UIBuyCoinsForm buyCoins = Form<UIBuyCoinsForm>(Popups + "UIBuyCoinsForm");

        shop.OnClick(GameObject.Find(Popups + "UIShopForm/Upgrade1"));
        // The shop hides itself to open the coin shop, and it must come back when that one closes.
        Assert.False(shop.gameObject.activeSelf);
        Assert.True(MainUIMediator.isCurrentTransform(buyCoins.trans));

        buyCoins.OnClick(GameObject.Find(Popups + "UIBuyCoinsForm/Close"));

        Assert.True(shop.gameObject.activeSelf);
        Assert.True(MainUIMediator.isCurrentTransform(shop.trans));
        // The garage beneath both popups stays shown throughout.
        Assert.True(Form<UISelectCarForm>("/MainUI/Anchor/UISelectCarForm").gameObject.activeSelf);
    }

    [Fact]
    public void RoleOfferWritesTheRolesBonusOnTheBoardItsKindShows()
    {
        Lobby();
        // The offer kind chosen before the notification decides which board the recommend form
        // shows.
        RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Role1;

        Facade.Instance.SendNotification(Notifications.SHOW_RECOMMEND_FORM);

        const string board = Popups + "UIRecommendForm/Roles/ScoreAddition";
        Assert.True(GameObject.Find(board).activeSelf);
        // Role1's bonus is written as 10% on the ScoreAddition board.
        Assert.Equal("10%", Form<UILabel>(board + "/ScoreAddition/Board/Addition").text);
    }
}
