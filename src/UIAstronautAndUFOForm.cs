/*
 * Popup for the AstronautAndUFO purchase offer. Close plays the hide animation; when it ends, the
 * form hides, closes through MainUIMediator and goes on to the map if UISelectCarForm is waiting
 * for that. The billing result methods and the close paths send RecommendManager's held
 * notification when the popup came from a recommendation.
 */
using UnityEngine;
using NorvaDex.Patterns;


public class UIAstronautAndUFOForm : BasePopupUI {

    public override void Show() {
        base.Show();
        // trans is cached on the first Show, so the animator list is registered only once.
        if (trans == null) {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        PlayShowAnimation();
    }

    public override void OnClick(GameObject obj) {
        if (IsDelay) {
            return;
        }
        switch (obj.name) {
            case "Close":
                if (RecommendManager.IsRecommend) {
                    RecommendManager.SendNotifications();
                }
                PlayHideAnimation();
                break;
            case "DoBilling":
                if(IvyFacade.Instance.IsBillingSupported()) {
                    IvyFacade.Instance.DoBilling(IvyFacade.PalPalPalBilling);
                }
                break;
        }
    }

    /// <summary>
    /// Hides the buy button. As a recommendation, it only releases the held notification and leaves
    /// the popup open; otherwise it closes at once after refreshing UISelectCarForm. Data is saved
    /// in both cases.
    /// </summary>
    public void DoBillingSuccess() {
        trans.Find("DoBilling").gameObject.SetActive(false);
        if (RecommendManager.IsRecommend) {
            RecommendManager.SendNotifications();
        } else {
            if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName)) {
                UISelectCarForm.Instance.UpdateMode();
                Hide();
                MainUIMediator.ClosePopupUI(trans);
                if (UISelectCarForm.Instance.PrepareToMap) {
                    UISelectCarForm.Instance.GoToMap();
                }
            }
        }
        PlayerData.SavaData();
    }

    public void DoBillingFailed() {
        if (RecommendManager.IsRecommend) {
            RecommendManager.SendNotifications();
        }
    }
 

    public override void HideAnimationeEnd() {
        Hide();
        if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName)) {
            MainUIMediator.ClosePopupUI(trans);
            if (UISelectCarForm.Instance.PrepareToMap) {
                UISelectCarForm.Instance.GoToMap();
            }
        }
        // Close has already cleared IsRecommend, so this sends only when the popup was hidden
        // another way.
        if (RecommendManager.IsRecommend)
            RecommendManager.SendNotifications();
    }
}
