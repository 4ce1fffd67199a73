/*
 * Handles the VIP purchase popup. It hides the purchase button for VIP players and shows car model
 * 4 once the show animation ends. A click asks billing for product 4. Which mediator shows cars
 * and closes the popup depends on whether the game-scene mediator is registered. After a
 * successful purchase, coins fly to whichever coin counter is active, and on the main menu a
 * pending trip to the map goes ahead.
 */
using UnityEngine;
using NorvaDex.Patterns;
public class UIVipForm : BasePopupUI
{
    public GameObject VipCarCamera;
    bool IsCarActive = false;
	public override void Show()
	{
        base.Show();
        
        if (trans == null)
        {
            trans = transform;
		    AddAnimatorControlerList(trans);
        }

        if (PlayerData.IsVip)
            trans.Find("DoBilling").gameObject.SetActive(false);

		PlayShowAnimation();
	}

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        // Car 4 is shown through the game mediator when it is registered, otherwise through the
        // main-menu mediator.
        if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
        {
            GameUIMediator.ShowCar(4);
        }
        else
        {
            MainUIMediator.ShowCar(4);
        }
    }

    public override void Hide()
    {
        base.Hide();
        VipCarCamera.SetActive(false);
        if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
        {
            GameUIMediator.HideCar(4);
        }
        else
        {
            MainUIMediator.ShowCar(Player.ChoseCarId);
        }
    }

	public override void OnClick(GameObject obj)
	{
        if (IsDelay)
            return;
		switch (obj.name)
		{
            case "Close":
				PlayHideAnimation();
                break;
            case "DoBilling":
                if (IvyFacade.Instance.IsBillingSupported())
                    IvyFacade.Instance.DoBilling(4);
                break;
		}
	}

    /// <summary>
    /// After the close animation on the main menu, a pending map move goes ahead before the popup
    /// is closed. A pending recommendation is then sent.
    /// </summary>
    public override void HideAnimationeEnd()
    {
        Hide();
		if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
        {
            if (UISelectCarForm.Instance.PrepareToMap)
                UISelectCarForm.Instance.GoToMap();
            MainUIMediator.ClosePopupUI(trans);
        }
        else
            GameUIMediator.ClosePopupUI(trans);

        if (RecommendManager.IsRecommend)
            RecommendManager.SendNotifications();
    }

    public void DoBillingSuccess()
    {
        // Coins fly to the in-game counter when the game form is active in the hierarchy,
        // otherwise to the select-car form's counter.
        if (UIGameForm.Instance != null && UIGameForm.Instance.gameObject.activeInHierarchy)
        {
            TipsManager.FlappyCoins(trans.localPosition +
                trans.Find("TargetInfo1").localPosition +
                trans.Find("TargetInfo1/Coins").localPosition,
                UIGameForm.Instance.CoinPos, 10);
        }
        else
        {
            TipsManager.FlappyCoins(trans.localPosition +
                trans.Find("TargetInfo1").localPosition +
                trans.Find("TargetInfo1/Coins").localPosition,
                UISelectCarForm.Instance.CoinsPos, 10);
        }
        trans.Find("DoBilling").gameObject.SetActive(false);
        if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
        {
            // A purchase made on the way to the map closes this form and goes on to the map at
            // once.
            if (UISelectCarForm.Instance.PrepareToMap)
            {
                Hide();
                Facade.Instance.SendNotification(Notifications.CLOSE_VIP_FORM);
                UISelectCarForm.Instance.GoToMap();
            }
            if (UISelectCarForm.Instance.enabled)
            {
                UISelectCarForm.Instance.UpdateMode();
            }
			MainUIMediator.UpdateTopBar();
		}
        // Data is saved whichever mediator is active.
        PlayerData.SavaData();
    }

    public void DoBillingFailed()
    {
        if (RecommendManager.IsRecommend)
            RecommendManager.SendNotifications();
    }
}
