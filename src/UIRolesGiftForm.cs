/*
 * Popup for the roles gift purchase. Show plays the show animation and turns clicks back on after
 * two seconds through IsDelay. Close and both billing results send RecommendManager's held
 * notification when the popup came from a recommendation.
 */
using NorvaDex.Interfaces;
using NorvaDex.Patterns;
using UnityEngine;

public class UIRolesGiftForm : BasePopupUI {

    public override void Show() {
        base.Show();
        if (trans == null) {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        PlayShowAnimation();
        // OnClick ignores clicks until this clears IsDelay.
        DelayInvoke.delayDo(() => {
            IsDelay = false;
        }, 2F);
    }

    public override void Hide() {
        base.Hide();
    }

    public override void OnClick(GameObject obj) {
        if (IsDelay) {
            return;
        }
        switch (obj.name) {
            case "Close":
                if(RecommendManager.IsRecommend) {
                    RecommendManager.SendNotifications();
                }
                PlayHideAnimation();
                break;
            case "DoBilling":
                if(IvyFacade.Instance.IsBillingSupported()) {
                    IvyFacade.Instance.DoBilling(IvyFacade.RolesGiftBilling);
                }
                break;
        }
    }

    /// <summary>
    /// Unlike the astronaut form, this neither goes to the map nor sends the held notification; the
    /// Close click handles that.
    /// </summary>
    public override void HideAnimationeEnd() {
        Hide();
        if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName)) {
            MainUIMediator.ClosePopupUI(trans);
        }
    }
    /// <summary>
    /// Success leaves the popup open. It hides the roles gift button on UISelectCarForm only when
    /// that form is active.
    /// </summary>
    public void DoBillingSuccess() {
        trans.Find("DoBilling").gameObject.SetActive(false);
        if (RecommendManager.IsRecommend) {
            RecommendManager.SendNotifications();
        }
        PlayerData.SavaData();
        if (UISelectCarForm.Instance != null && UISelectCarForm.Instance.gameObject.activeInHierarchy) {
            UISelectCarForm.Instance.HideRolesGiftButt();
        }
    }

    public void DoBillingFailed() {
        if (RecommendManager.IsRecommend) {
            RecommendManager.SendNotifications();
        }
    }
}
