/*
 * Base for popup windows. Show turns on the optional bg sprite at bgAlpha and then activates
 * through BaseUI, and Hide turns bg off before BaseUI deactivates. The root UIPanel sits in a
 * static field that every popup shares, and it is filled on Start or on the first Show.
 */
using System;
using NorvaDex.Utils;
using UnityEngine;

public abstract class BasePopupUI : BaseUI
{
    private static UIPanel root;
    public float bgAlpha = 1.0f;

    public UISprite bg;
    
    protected bool firstHide = true;

    private void Start()
    {
        if (root == null)
        {
            root = transform.root.GetComponent<UIPanel>();
        }
    }

    public override void Show()
    {
        if (bg != null)
        {
            bg.alpha = bgAlpha;
            CommonUtil.SetActiveSelf(bg.gameObject, true);
        }

        if (root == null)
        {
            root = transform.root.GetComponent<UIPanel>();
        }
        base.Show();
    }

    private void bgFadeOut(Action onComplete = null)
    {
        if (bg == null)
        {
            return;
        }
        CommonUtil.SetActiveSelf(bg.gameObject, false);
        if (onComplete != null)
        {
            onComplete();
        }
    }

    public override void Hide()
    {
        // This is cleared on every Hide call, even when the object is already inactive and the
        // early return skips the rest.
        firstHide = false;
        if (!CommonUtil.GetActive(gameObject))
        {
            return;
        }
        bgFadeOut();
        base.Hide();
    }

    public static bool HasUIShow()
    {
        return false;
    }

    public static int widgetCount()
    {
        return 0;
    }
}
