/*
 * A popup for buying coins that starts platform billing from its Buy button and closes with its
 * hide animation. BuyCoinsSuccess flies ten coins to whichever coin counter is visible, refreshes
 * the top bar, blocks clicks, saves player data and hides the popup two seconds later;
 * HideAnimationeEnd then closes it through the game or main mediator.
 */
using UnityEngine;
using Prime31.GoKitLite;

public class UIBuyCoinsForm : BasePopupUI
{
    public override void Show()
    {
        base.Show();

        // trans is set and the animators registered only on the first Show.
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        PlayShowAnimation();
    }
    /// <summary>
    /// Hide
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
    public  override void OnClick(GameObject obj)
    {
        // Set by BuyCoinsSuccess so clicks are ignored while the popup waits to close.
        if (IsDelay)
            return;
        switch (obj.name)
        {
            case "Buy":
                // Nothing happens on Buy when billing is not supported.
                if (IvyFacade.Instance.IsBillingSupported())
                {
                    IvyFacade.Instance.DoBilling(0);
                }
                break;
            case "Close":
                PlayHideAnimation();
                break;
        }
    }

    public void BuyCoinsSuccess()
    {
        if (UIGameForm.Instance != null && UIGameForm.Instance.gameObject.activeInHierarchy)
            TipsManager.FlappyCoins(Vector3.zero, UIGameForm.Instance.CoinPos, 10);
        else
            TipsManager.FlappyCoins(Vector3.zero, UISelectCarForm.Instance.CoinsPos, 10);

        if (MainUIMediator.Instance != null && NorvaDex.Patterns.Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName) == true)
        {
            MainUIMediator.UpdateTopBar();
        }
        
        IsDelay = true;
        StartCoroutine(DelayTime.DelayToDo(delegate()
        {
            PlayHideAnimation();
        }, 2));


        PlayerData.SavaData();
    }


    public override void HideAnimationeEnd()
    {
        Hide();
        // Closes through the game mediator when it is registered, otherwise through the main one.
        if (GameUIMediator.Instance != null && NorvaDex.Patterns.Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName) == true)
        {
            GameUIMediator.ClosePopupUI(trans);
        }
        else
        {
            MainUIMediator.ClosePopupUI(trans);
        }
    }
}
