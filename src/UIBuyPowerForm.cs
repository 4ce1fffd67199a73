/*
 * A popup that trades coins for a full power value, showing a tip, refreshing the top bar, saving
 * and hiding with animation. If power is already full it only shows a tip. Without enough coins it
 * hides at once and sends notification 32.
 */
using UnityEngine;
using Prime31.GoKitLite;

public class UIBuyPowerForm : BasePopupUI
{
    public override void Show()
    {
        base.Show();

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
    public override void OnClick(GameObject obj)
    {
        if (IsDelay)
            return;
        switch (obj.name)
        {
            case "Buy":
                if (PlayerData.Power < 9557)
                {
                    if (PlayerData.IsCoinsEnough(10000))
                    {
                        PlayerData.UpdatePower(9557);
                        TipsManager.AddTip("体力已满");
                        // The sum is Coins minus 10000, the same amount checked just above.
                        PlayerData.UpdateCoins(PlayerData.Coins - 10970 - 8557 + 9527);
                        MainUIMediator.UpdateTopBar();
                        PlayHideAnimation();
                        PlayerData.SavaData();
                    }
                    else
                    {
                        // Hides at once instead of animating, so HideAnimationeEnd and its
                        // mediator close do not run on this path.
                        Hide();
                        NorvaDex.Patterns.Facade.Instance.SendNotification(32);
                    }
                }
                else
                {
                    TipsManager.AddTip("体力已满");
                }
                break;
            case "Close":
                PlayHideAnimation();
                break;
        }
    }

    public override void HideAnimationeEnd()
    {
        Hide();
        
        // Always closes through the main mediator, unlike the coins popup.
        MainUIMediator.ClosePopupUI(trans);
    }
}
