/*
 * Popup form that stores its transform on the first show and ignores clicks while IsDelay is set;
 * the Close and Start buttons take no action.
 */
using UnityEngine;
using Prime31.GoKitLite;
using NorvaDex.Interfaces;

public class UIEndlessMatchForm : BasePopupUI
{
    public override void Show()
    {
        base.Show();

        if (trans == null)
        {
            trans = transform;
        }
    }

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
            case "Close":
                break;
            case "Start":
                break;
        }
    }

    /// <summary>
    /// Does nothing when the hide animation ends, so IsDelay and the popup state stay as they are.
    /// </summary>
    public override void HideAnimationeEnd()
    {
    }
}
