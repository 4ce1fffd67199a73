/*
 * Base for UI screens that own a UIPanel. Show and Hide switch the whole object tree on and off,
 * and the two animation passes start the collected AnimatorControler entries whose delay fields
 * are non-negative. IsDelay is set when a pass starts. A show pass with no waiting controller ends
 * at once through ShowAnimationEnd, and a hide pass with nothing to play calls HideAnimationeEnd
 * directly. AddAnimatorControlerList fills the list that both passes iterate.
 */
using System.Collections.Generic;
using NorvaDex.Utils;
using UnityEngine;

/// <summary>
/// 界面的基类
/// </summary>
[RequireComponent(typeof(UIPanel))]
public abstract class BaseUI : MonoBehaviour
{
    private UIPanel _panel;

	[HideInInspector]
    public Transform trans;

	[HideInInspector]
	public List<AnimatorControler> AnimatorControlerList;

    public UIPanel panel
    {
        get
        {
            if (_panel == null)
            {
                _panel = GetComponent<UIPanel>();
            }
            return _panel;
        }
    }

	[HideInInspector]
	public bool IsDelay = true;

    public virtual void Show()
    {
		IsDelay = true;
        if (!CommonUtil.GetActive(gameObject))
        {
            CommonUtil.SetActiveRecursively(gameObject, true);
        }
    }
	public virtual void PlayShowAnimation()
	{
		IsDelay = true;
		bool isDelay = false;
		for(int i =0;i<AnimatorControlerList.Count;i++)
		{
			// Only a non-negative 进场动画延时 makes the screen wait. A controller with only a
			// non-negative 普通动画延时 still plays but leaves isDelay false.
			if(AnimatorControlerList[i].进场动画延时>=0.0f)
			{
				AnimatorControlerList[i].Show();
				isDelay = true;
			}
			else if(AnimatorControlerList[i].普通动画延时>=0.0f)
			{
				AnimatorControlerList[i].Show();
			}

		}
		if(!isDelay)
		{
			ShowAnimationEnd();
		}
	}
	public virtual void ShowAnimationEnd()
	{
		// Repeat calls do nothing until Show or one of the Play methods sets IsDelay true again.
		if(!IsDelay)
		{
			return;
		}
		IsDelay = false;
	}
    public virtual void Hide()
    {
        if (CommonUtil.GetActive(gameObject))
        {
            CommonUtil.SetActiveRecursively(gameObject, false);
            HideComplete();
        }
    }
	protected virtual void HideComplete()
	{
	}
	protected void AddAnimatorControlerList(Transform parent)
	{
		if(parent.GetComponent<AnimatorControler>())
		{
			AnimatorControlerList.Add(parent.GetComponent<AnimatorControler>());
		}
		
		// Depth-first walk: each parent is added before its children, so the list follows
		// hierarchy order, and calling it twice on the same tree adds every controller twice.
		for(int i = 0 ,max = parent.childCount;i<max;i++)
			AddAnimatorControlerList(parent.GetChild(i));
	}
	
	public virtual void PlayHideAnimation()
	{
		IsDelay = true;
		bool isDelay = false;
		for(int i =0;i<AnimatorControlerList.Count;i++)
		{
			if(AnimatorControlerList[i].出场动画延时>=0)
			{
				AnimatorControlerList[i].播放出场动画();
				isDelay = true;
			}
		}
		if(!isDelay)
		{
			HideAnimationeEnd();
		}
	}
    /// <summary>
    /// 按钮点击事件的回调处理
    /// </summary>
    /// <param name="obj"></param>
    public abstract void OnClick(GameObject obj);
	/// <summary>
	/// 隐藏动画完成时回调
	/// </summary>
	public abstract void HideAnimationeEnd();
}
