/*
 * Runs the revive popup shown when a run ends. It offers to continue for free (VIP or guided) or
 * for 5000 coins, and also shows one purchase or upgrade recommendation. Show caches child
 * transforms on first use, then Init picks the recommendation and label texts, and
 * ShowAnimationEnd turns on the matching camera and may start a guide step. Clicks set IsRevive
 * and start the hide animation. HideAnimationeEnd then hides the shown car or role model, closes
 * the popup, and either revives the game or starts the failure flow. The Recommend field ties
 * these stages together, so Init must run before the other handlers read it.
 */
using UnityEngine; 
using NorvaDex.Interfaces;
using NorvaDex.Patterns;
using NorvaDex.Util;
using NorvaDex.Extensions;

public class UIReviveForm: BasePopupUI
{
    public Transform CarsAndRoles;
    [SerializeField]
    public Camera CarsCam;
    [SerializeField]
    public Camera RolesCam;
    [HideInInspector]
    public bool IsVipRevive = false;
    /// <summary>
    /// Decided by the last Close or Continue click and read in HideAnimationeEnd to choose between
    /// reviving and the failure flow.
    /// </summary>
    private bool IsRevive;
    
    private Transform AstronautAndUFO;
    private Transform RolesGift;
    private Transform Vip;
    private Transform Up;
    private Transform Continue;
    /// <summary>
    /// Chosen in Init and read by ShowAnimationEnd, OnClick and HideAnimationeEnd, so all three act
    /// on the same model, camera and product.
    /// </summary>
    private RecommendManager.RecommendType Recommend;

    private Transform VipRevive;

    private Transform CoinsRevive;
    private UILabel CoinsReviveCost;

    /// <summary>
    /// True only when ShowAnimationEnd started guide 52. It makes Continue revive at no cost.
    /// </summary>
    private bool IsGuideRevive = false;
    private UILabel TitleLabel;

    public override void Show()
    {
        base.Show();
        // trans doubles as a first-show flag: the lookups run once and later shows reuse the
        // cached children.
        if (trans == null)
        {
            trans = transform;
            AstronautAndUFO = trans.Find("AstronautAndUFO");
            RolesGift = trans.Find("RolesGift");
            Vip = trans.Find("Vip");
            Up = trans.Find("Up");
            Continue = trans.Find("Continue");
            VipRevive = trans.Find("Continue/Continue/VipRevive");
            CoinsRevive = trans.Find("Continue/Continue/Coins");
            // Find paths are relative to the popup root. If a child is renamed in the prefab, Find
            // returns null and the chained call throws.
            CoinsReviveCost = CoinsRevive.Find("Num").GetComponent<UILabel>();

            TitleLabel = trans.Find("ReadyBG/ReadyBG2/Label").GetComponent<UILabel>();
            AddAnimatorControlerList(trans);
        }
        // Init runs on every show, before the animation, so Recommend is set by the time
        // ShowAnimationEnd reads it.
        Init();
        PlayShowAnimation();
        
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        Game.gc();
        // Role recommendations need the role camera, while car, upgrade and None need the car
        // camera. AstronautAndUFO, RolesGift, Vip and Car4 enable neither camera.
        switch (Recommend)
        {
            case RecommendManager.RecommendType.Role1:
            case RecommendManager.RecommendType.Role2:
            case RecommendManager.RecommendType.Role3:
                RolesCam.gameObject.SetActive(true);
                break;
            case RecommendManager.RecommendType.UpgradeCar:
            case RecommendManager.RecommendType.None:
            case RecommendManager.RecommendType.Car1:
            case RecommendManager.RecommendType.Car2:
            case RecommendManager.RecommendType.Car3:
            case RecommendManager.RecommendType.Car5:
            case RecommendManager.RecommendType.Car6:
                CarsCam.gameObject.SetActive(true);
                break;
        }
        //界面显示动画完成后
        if (GuideManager.Instance.CheckGuide(51) && GuideManager.Instance.CheckGuide(50))
        {
            GuideManager.Instance.ShowGuide(50, this);
        }
        else
        {
            if (GuideManager.Instance.CheckGuide(52))
            {
                GuideManager.Instance.ShowGuide(52, this);
                IsGuideRevive = true;
            }
        }
    }

    public void Init()
    {
        // Reset on each show so a guided revive from an earlier showing does not carry over.
        IsGuideRevive = false;
        AstronautAndUFO.gameObject.SetActive(false);
        RolesGift.gameObject.SetActive(false);
        Vip.gameObject.SetActive(false);
        
        // The VIP button replaces the coin button for a VIP revive, or while guide 52 still passes
        // CheckGuide. This matches the free path that ShowAnimationEnd grants through
        // IsGuideRevive.
        bool showVipRevive = IsVipRevive || GuideManager.Instance.CheckGuide(52);

        VipRevive.gameObject.SetActive(showVipRevive);
        CoinsRevive.gameObject.SetActive(!showVipRevive);
        // The price label is written only on the coin path. The 5000 here matches the amount
        // checked and deducted in OnClick.
        if (!IsVipRevive)
        {
            CoinsReviveCost.text = (5000).ToString();
        }

        // Recommendation logic runs only when no car upgrade is available and at least one of
        // guides 51 and 50 no longer passes CheckGuide. In every other case control reaches the
        // upgrade setup at the end.
        if (!UIUpgradeCarForm.CanUpgrade())
        {
            if (!GuideManager.Instance.CheckGuide(51) || !GuideManager.Instance.CheckGuide(50))
            {
                // Defaults for a purchase offer: no dot and the purchase label text. The None case
                // below overrides the label.
                Up.Find("Up/Dot").gameObject.SetActive(false);
                Up.Find("Up/Label").GetComponent<UILabel>().text = "立即抢购";
                Recommend = RecommendManager.GetReviveRecommend();
                switch (Recommend)
                {
                    // UpgradeCar and Car4 keep the defaults and change neither the model nor the
                    // title.
                    case RecommendManager.RecommendType.UpgradeCar:
                    case RecommendManager.RecommendType.Car4:
                        break;
                    case RecommendManager.RecommendType.None:
                        Up.Find("Up/Label").GetComponent<UILabel>().text = "我要变强";
                        Up.Find("Up/Dot").gameObject.SetActive(false);
                        // None shows the player's chosen car, which HideAnimationeEnd hides later
                        // through the same Player.ChoseCarId.
                        GameUIMediator.ShowCar(Player.ChoseCarId);
                        TitleLabel.text = "赛车强化";
                        break;
                    case RecommendManager.RecommendType.AstronautAndUFO:
                        AstronautAndUFO.gameObject.SetActive(true);
                        TitleLabel.text = "套装推荐";
                        break;
                    case RecommendManager.RecommendType.RolesGift:
                        RolesGift.gameObject.SetActive(true);
                        TitleLabel.text = "大头推荐";
                        break;
                    case RecommendManager.RecommendType.Vip:
                        Vip.gameObject.SetActive(true);
                        TitleLabel.text = "VIP";
                        break;
                    case RecommendManager.RecommendType.Role1:
                        GameUIMediator.ShowRole(1);
                        TitleLabel.text = "大头推荐";
                        break;
                    case RecommendManager.RecommendType.Role2:
                        GameUIMediator.ShowRole(2);
                        TitleLabel.text = "大头推荐";
                        break;
                    case RecommendManager.RecommendType.Role3:
                        GameUIMediator.ShowRole(3);
                        TitleLabel.text = "大头推荐";
                        break;
                    case RecommendManager.RecommendType.Car1:
                        GameUIMediator.ShowCar(1);
                        TitleLabel.text = "赛车推荐";
                        break;
                    case RecommendManager.RecommendType.Car2:
                        GameUIMediator.ShowCar(2);
                        TitleLabel.text = "赛车推荐";
                        break;
                    case RecommendManager.RecommendType.Car3:
                        GameUIMediator.ShowCar(3);
                        TitleLabel.text = "赛车推荐";
                        break;
                    case RecommendManager.RecommendType.Car5:
                        GameUIMediator.ShowCar(5);
                        TitleLabel.text = "赛车推荐";
                        break;
                    case RecommendManager.RecommendType.Car6:
                        GameUIMediator.ShowCar(6);
                        TitleLabel.text = "赛车推荐";
                        break;
                }
                // Returning here skips the fallback below, which would otherwise overwrite
                // Recommend with UpgradeCar.
                return;
            }
        }
        // Fallback path that shows the dot and the current car. For example, when CanUpgrade
        // returns true the outer if is skipped, so Recommend becomes UpgradeCar whatever the guide
        // state.
        Recommend = RecommendManager.RecommendType.UpgradeCar;
        Up.Find("Up/Label").GetComponent<UILabel>().text = "我要变强";
        TitleLabel.text = "赛车强化";
        Up.Find("Up/Dot").gameObject.SetActive(true);
        GameUIMediator.ShowCar(Player.ChoseCarId);
    }

    public override void Hide()
    {
        // Cameras are turned off here too, because OnClick calls Hide directly on the upgrade and
        // buy-coins paths.
        CarsCam.gameObject.SetActive(false);
        RolesCam.gameObject.SetActive(false);
        base.Hide();
    }

    public override void OnClick(GameObject obj)
    {
        // IsDelay is inherited, and all clicks are ignored while it is set.
        if (IsDelay)
        {
            return;
        }
        switch (obj.name)
        {
            case "Up":
                // Up acts on the recommendation chosen in Init. Upgrade and None close the popup
                // and open the upgrade form, Car4 does nothing, and every other entry starts
                // billing with its own product number, but only when billing is supported.
                switch (Recommend)
                {
                    case RecommendManager.RecommendType.Car4:
                        break; 
                    case RecommendManager.RecommendType.UpgradeCar:
                    case RecommendManager.RecommendType.None:
                        Hide();
                        Facade.Instance.SendNotification(Notifications.SHOW_UPGRADE_CAR_FORM);
                        break;
                    case RecommendManager.RecommendType.AstronautAndUFO:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(3);
                        }
                        break; 
                    case RecommendManager.RecommendType.RolesGift:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(2);
                        }
                        break; 
                    case RecommendManager.RecommendType.Vip:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(4);
                        }
                        break; 
                    case RecommendManager.RecommendType.Role1:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(10);
                        }
                        break; 
                    case RecommendManager.RecommendType.Role2:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(11);
                        }
                        break; 
                    case RecommendManager.RecommendType.Role3:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(12);
                        }
                        break; 
                    case RecommendManager.RecommendType.Car1:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(5);
                        }
                        break; 
                    case RecommendManager.RecommendType.Car2:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(6);
                        }
                        break; 
                    case RecommendManager.RecommendType.Car3:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(7);
                        }
                        break; 
                     case RecommendManager.RecommendType.Car5:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(8);
                        }
                        break; 
                    case RecommendManager.RecommendType.Car6:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(9);
                        }
                        break; 
                }
                break;
            case "Close":
                // Declining to revive. With IsRevive false, HideAnimationeEnd takes the failure
                // branch.
                IsRevive = false;

                PlayHideAnimation();
                break;
            case "Continue":
                // A guided revive is free and is checked before both the VIP and coin paths.
                if (IsGuideRevive)
                {
                    IsRevive = true;
                    PlayHideAnimation();
                    return;
                }
                if (IsVipRevive)
                {
                    // Cleared so a later death does not get another free revive unless something
                    // sets the flag again.
                    IsVipRevive = false;
                    IsRevive = true;
                    PlayHideAnimation();
                }
                else
                {
                    if (PlayerData.IsCoinsEnough(5000))
                    {
                        // The expression works out to Coins - 5000. With 12000 coins: 12000 -
                        // 14527 + 9527 = 7000.
                        PlayerData.UpdateCoins(PlayerData.Coins - (5000 + 9527) + 9527);
                        IsRevive = true;
                        // Only the coin path sets IsRevived on the game form; the guided and VIP
                        // paths leave it unchanged.
                        UIGameForm.Instance.IsRevived = true;
                        PlayHideAnimation();
                    }
                    else
                    {
                        // With too few coins, the popup is hidden directly and the coin shop is
                        // requested instead of reviving.
                        Hide();
                        Facade.Instance.SendNotification(Notifications.SHOW_BUY_COINS_FORM);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Picks the screen after a death without revive. If the item box count is above 9527, the star
    /// reward screen opens. In RUSH mode, game over is sent unless the game form shows a gift form
    /// for it. In any other mode, mission failed is sent.
    /// </summary>
    void ShowFailed()
    {
        if (UIGameForm.Instance.ItemBoxAmount > 9527)
        {
            Facade.Instance.SendNotification(Notifications.SHOW_STAR_REWARD_FORM);
            return;
        }
        if (Game.gameMode == GameMode.RUSH)
        {
            // ShowGiftForm returning false means no gift form was shown, so game over is sent
            // directly.
            if(!UIGameForm.Instance.ShowGiftForm(Constant.ShowGameOver))
            {

                Facade.Instance.SendNotification(Constant.ShowGameOver);
            }
        }
        else
        {
                Facade.Instance.SendNotification(Constant.ShowMissionFailed);
        }
    }

    public override void HideAnimationeEnd()
    {
        // Mirrors Init and ShowAnimationEnd: the model shown for Recommend is hidden and its
        // camera turned off. The in-popup recommendations need no cleanup here.
        switch (Recommend)
        {
            case RecommendManager.RecommendType.Role1:
                GameUIMediator.HideRole(1);
                RolesCam.gameObject.SetActive(false);
                break;
            case RecommendManager.RecommendType.Role2:
                GameUIMediator.HideRole(2);
                RolesCam.gameObject.SetActive(false);
                break;
            case RecommendManager.RecommendType.Role3:
                GameUIMediator.HideRole(3);
                RolesCam.gameObject.SetActive(false);
                break;
            case RecommendManager.RecommendType.UpgradeCar:
            case RecommendManager.RecommendType.None:
                GameUIMediator.HideCar(Player.ChoseCarId);
                CarsCam.gameObject.SetActive(false);
                break;
            case RecommendManager.RecommendType.Car1:
                GameUIMediator.HideCar(1);
                CarsCam.gameObject.SetActive(false);
                break;
            case RecommendManager.RecommendType.Car2:
                GameUIMediator.HideCar(2);
                CarsCam.gameObject.SetActive(false);
                break;
            case RecommendManager.RecommendType.Car3:
                GameUIMediator.HideCar(3);
                CarsCam.gameObject.SetActive(false);
                break;
            case RecommendManager.RecommendType.Car5:
                GameUIMediator.HideCar(5);
                CarsCam.gameObject.SetActive(false);
                break;
            case RecommendManager.RecommendType.Car6:
                GameUIMediator.HideCar(6);
                CarsCam.gameObject.SetActive(false);
                break;
        }
        // The popup is hidden and closed before the revive or failure flow starts.
        Hide();
        GameUIMediator.ClosePopupUI(trans);
        // IsRevive holds the outcome of the last Continue or Close click.
        if (IsRevive)
        {
            UIGameForm.Instance.Revive();
        }
        else
        {
            ShowFailed();
        }

    }

    public void DoBillingSuccess()
    {
        // After a successful purchase the Up button is hidden, so the offer cannot be started
        // again from this popup, and player data is saved.
        Up.gameObject.SetActive(false);
        PlayerData.SavaData();
    }

    public void DoBillingFailed()
    {
    }

}
