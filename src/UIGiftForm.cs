/*
 * Shows a one-time gift purchase popup. The buy button is visible only until the gift has been
 * bought. The billing callbacks record the purchase, fly coins to the visible coin counter, and
 * close the popup after a short delay. After the hide animation ends, the popup is either closed
 * through MainUIMediator or the pending NextForm notification is sent.
 */
using UnityEngine;
using NorvaDex.Patterns;
using NorvaDex.Interfaces;

public class UIGiftForm : BasePopupUI {

    #region Propertys
    /// <summary>
    /// -1 means no follow-up form; HideAnimationeEnd sends it once and resets it.
    /// </summary>
    public static int NextForm = -1;
    #endregion

    #region UI_Function
    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        base.Show();
        // The transform is cached and the animators registered only on the first Show.
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        trans.Find("DoBilling").gameObject.SetActive(!PlayerData.IsBuyNewGuyGift);
        PlayShowAnimation();
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
    #endregion

    #region UI_Event
    /// <summary>
    /// CLICK事件
    /// </summary>
    /// <param name="obj"></param>
    public override void OnClick(GameObject obj)
    {
        // Clicks are ignored while the 0.8 s close delay after a purchase is running.
        if (IsDelay)
            return;
        switch (obj.name) {
            case "DoBilling":
                // Billing starts only when the platform reports support; otherwise the click does
                // nothing.
                if (IvyFacade.Instance.IsBillingSupported())
                    IvyFacade.Instance.DoBilling(1);
                break;
            case "Close":
                PlayHideAnimation();
                if (RecommendManager.IsRecommend)
                    RecommendManager.SendNotifications();
                break;
        }
    }

    /// <summary>
    /// 付费成功
    /// </summary>
    public void DoBillingSuccess()
    {
        PlayerData.UpdateIsBuyNewGuyGift(true);
        trans.Find("DoBilling").gameObject.SetActive(!PlayerData.IsBuyNewGuyGift);
        // Coins fly to the in-game counter when that form is active, and to the car-select counter
        // otherwise.
        if (UIGameForm.Instance != null && UIGameForm.Instance.gameObject.activeInHierarchy)
        {
            TipsManager.FlappyCoins(new Vector3(-81, 200, 0), UIGameForm.Instance.CoinPos, 10);
        }
        else
        {
            TipsManager.FlappyCoins(new Vector3(-81, 200, 0), UISelectCarForm.Instance.CoinsPos, 10);
        }
        if (MainUIMediator.Instance!=null&&Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
            MainUIMediator.UpdateTopBar();
        // IsDelay blocks clicks until the coroutine clears it and plays the hide animation 0.8 s
        // later.
        IsDelay = true;
        StartCoroutine(DelayTime.DelayToDo(() =>
            {
                IsDelay = false;
                PlayHideAnimation();
                if (RecommendManager.IsRecommend)
                    RecommendManager.SendNotifications();
            }, 0.8f));
        // Data is saved at once, before the delayed hide runs.
        PlayerData.SavaData();
    }

    /// <summary>
    /// 付费失败
    /// </summary>
    public void DoBillingFailed()
    {
        if (RecommendManager.IsRecommend)
            RecommendManager.SendNotifications();
        PlayHideAnimation();
    }

    /// <summary>
    /// 隐藏UI动画结束事件
    /// </summary>
    public override void HideAnimationeEnd()
    {
        Hide();
        // When MainUIMediator is registered, it closes the popup, and NextForm is left untouched
        // for a later close.
        if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
            MainUIMediator.ClosePopupUI(trans);
        else if (NextForm != -1)
        {
            Facade.Instance.SendNotification(NextForm);
            NextForm = -1;
        }
    }
    #endregion
}
