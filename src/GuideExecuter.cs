/* 
 * 脚本名称：引导执行
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class GuideExecuter : MonoBehaviour
{
    [HideInInspector]
    public Transform trans;

    [HideInInspector]
    public BaseUI ClickReciver;

    public float Delay = 0;

    [HideInInspector]
    public UIPanel panel
    {
        get
        {
            return GetComponent<UIPanel>();
        }
    }

    [HideInInspector]
    public int GuideId = 0;

    void Start()
    {
        if (trans == null)
            trans = transform;
    }

    public void OnClick(GameObject obj)
    {
        // Disabled at once so repeated clicks during Delay cannot queue a second hand-off.
        obj.collider.enabled = false;
        StartCoroutine(DelayTime.DelayToDo(() =>
        {
            // Without a receiver from ShowGuide, the parent's BaseUI gets the click, after the
            // guide is hidden. A guide at the root with no receiver is only hidden.
            if (ClickReciver == null && trans.parent != null)
                ClickReciver = trans.parent.GetComponent<BaseUI>();
            GuideManager.Instance.HideGuide(GuideId);
            if (ClickReciver != null)
                ClickReciver.OnClick(obj);
        }, Delay));
    }
}
