/* 
 * 脚本名称：引导管理器
 */
using UnityEngine;

public class GuideManager
{
    /// <summary>
    /// Guide ids of the ready form: each follows the map guide of its level (20 for level 1, 30 for level 2).
    /// </summary>
    public enum GuideType
    {
        Enter4Level = 21,
        SelectSecondPet = 31
    }

    /// <summary>
    /// The guide id is appended to this path, so id 21 loads the prefab Guide/Guide21 from
    /// Resources.
    /// </summary>
    const string GUIDE_PATH = "Guide/Guide";
    static GuideManager _Instance;
    public static GuideManager Instance
    {
        get
        {
            if (_Instance == null) _Instance = new GuideManager();
            return _Instance;
        }
    }

    /// <summary>
    /// Only the last guide shown is held, and HideGuide always acts on it.
    /// </summary>
    GuideExecuter CurrentGuide;

    public GuideExecuter ShowGuide(int guideId, BaseUI parent)
    {
        CurrentGuide = (GuideExecuter)Object.Instantiate(Resources.Load<GuideExecuter>(GUIDE_PATH + guideId), Vector3.zero, Quaternion.identity);
        CurrentGuide.GuideId = guideId;

        CurrentGuide.trans = CurrentGuide.transform;
        // With a parent, the guide is attached at the parent's origin with unit scale and forwards
        // clicks to it.
        if (parent != null)
        {
            CurrentGuide.ClickReciver = parent;
            CurrentGuide.trans.parent = parent.trans;
            CurrentGuide.trans.localPosition = Vector3.zero;
            CurrentGuide.trans.localScale = Vector3.one;
        }

        // Starts half transparent and fades to opaque over half a second.
        CurrentGuide.panel.alpha = 0.5f;
        TweenAlpha.Begin(CurrentGuide.gameObject, 0.5f, 1f);

        return CurrentGuide;
    }

    /// <summary>
    /// The argument only appears in the error message; the id recorded is the stored guide's own
    /// id.
    /// </summary>
    public bool HideGuide(int guideId = -1)
    {
        if (CurrentGuide == null)
        {
            Debug.LogError("The Guide" + guideId + " doesn't exist!Please check it!");
            return false;
        }
        PlayerData.UpdateGuideId(CurrentGuide.GuideId, false);

        // The reference is kept, but a destroyed Unity object compares equal to null once
        // destruction completes, so a later call logs the error.
        Object.Destroy(CurrentGuide.gameObject);
        return true;
    }

    public bool CheckGuide(int guideId)
    {
        return PlayerData.GuideId[guideId];
    }
}
