/*
 * Drives an Animator through its integer "State" parameter for one UI element. Each 播放 method
 * waits its configured delay in a coroutine and then sets the matching 动画状态; a negative delay or
 * duration turns that animation off. Show starts the normal and entry animations together, and
 * OnPress starts the selected animation, which returns to normal by itself. Animation events call
 * back for sounds, music and the end of all entry or exit animations, and only a flagged
 * controller forwards those ends to its BaseUI. DelayTime supplies the wait-then-run coroutine
 * used here and by SpineControler.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 动画脚本跟SpineControler脚本已经合并,可修改AudioPlayer中的soundNames来决定播放的声音
/// 也可添加时直接写AudioPlayer.instance.playSound(index);
/// </summary>
[RequireComponent(typeof(Animator))]
public class AnimatorControler : MonoBehaviour {
    [HideInInspector]
    public Animator 动画;
    //进场动画延时
    public float 进场动画延时;
    //不用于3D动画或者说包含写在动画中的延时,和2D动画无延时动画
    public float 普通动画延时= 1;
    /// <summary>
    /// A negative value here, or in 进场动画延时 or 普通动画延时, makes the matching 播放 method return without
    /// doing anything. With the default of -1 the exit animation is off until a value is set.
    /// </summary>
    public float 出场动画延时 = -1;
    /// <summary>
    /// Seconds spent in the selected state before switching back to normal. The default of -1
    /// disables the selected animation, so presses change nothing.
    /// </summary>
    public float 选中动画时长 = -1;
    //2D动画为2D动画的播放完毕事件,3D动画无效果
    public bool 最后一个进场动画;
    public bool 最后一个出场动画;
    public BaseUI 界面;
    //动画状态
    private 动画状态 当前状态;
    /// <summary>
    /// 动画状态
    /// </summary>
    public enum 动画状态
    {
        静止状态,
        进场状态,
        普通状态,
        选中状态,
        出场状态,
    }
    /// <summary>
    /// 播放音效,在动画事件中使用,传入字符串
    /// </summary>
    /// <param name="soundName"></param>
    public void 播放音效(string soundName)
    {
		// IndexOf gives -1 for an absent name, so playSound only ever receives a position that
		// exists in soundNames.
		int index = AudioPlayer.soundNames.IndexOf (soundName);
		if (index > -1) {
			AudioPlayer.instance.playSound(index);
		}
		else
		{
			Debug.LogError("The soundList do not contains "+soundName+",please check it!("+transform.parent.name+"/"+transform.name+")");
		}
    }
    /// <summary>
    /// 播放音乐,在动画事件中使用,传入字符串
    /// </summary>
    /// <param name="musicName"></param>
    public void 播放音乐 (string musicName)
    {
        int index = AudioPlayer.musicNames.IndexOf (musicName);
        if (index > -1) {
            AudioPlayer.instance.playMusic(index);
        }
        else
		{
			Debug.LogError("The soundList do not contains "+musicName+",please check it!("+transform.parent.name+"/"+transform.name+")");
		}
    }
    /// <summary>
    /// 所有进场动画播放完毕
    /// </summary>
    public void 所有进场动画播放完毕()
    {
        // Only the controller marked as last forwards the event, so a screen with several animated
        // children gets a single ShowAnimationEnd.
        if (最后一个进场动画 && 界面 != null)
        {
            界面.ShowAnimationEnd();
        }
    }
    /// <summary>
    /// 所有出场动画播放完毕
    /// </summary>
    public void 所有出场动画播放完毕()
    {
        
        if (最后一个出场动画  && 界面 != null)
        {
            界面.HideAnimationeEnd();
        }
    }
    public void 选中动画结束()
    {

    }
    public void 出场动画结束()
    {

    }
    public void 普通动画结束()
    {

    }
    public void 进场动画结束()
    {

    }
    void Start()
    {
        动画 = GetComponent<Animator>();
    }
    public void Show()
    {
        if (!enabled)
        {
            return;
        }
        // Both calls start coroutines. With the defaults (entry delay 0, normal delay 1) State
        // becomes 1 first and then 2 one second later, so the entry clip has that second before
        // the normal state takes over.
        播放普通动画();
        播放进场动画();
    }
    /// <summary>
    /// 转换动画状态
    /// </summary>
    /// <param name="状态"></param>
    void 转换状态(动画状态 状态)
    {
        // The delayed callbacks also pass through here, so a controller that is disabled while a
        // delay is pending leaves the state unchanged.
        if (!gameObject.activeInHierarchy || !enabled)
        {
            return;
        }
        当前状态 = 状态;
        // The enum is sent as its int, so 静止状态 to 出场状态 map to 0 to 4, and reordering the enum
        // changes the values the Animator receives.
        动画.SetInteger("State", (int)状态);
    }
    /// <summary>
    /// 播放进场动画
    /// </summary>
    public void 播放进场动画()
    {
        if (进场动画延时 < 0|| !gameObject.activeInHierarchy || !enabled)
        {
            return;
        }
      
        
        // The collider stays off during the delay and is switched back on in the callback, right
        // after the entry state is set.
        if(collider!=null)collider.enabled = false;
        StartCoroutine(DelayTime.DelayToDo(() =>
        {
            转换状态(动画状态.进场状态);
            if (collider != null) collider.enabled = true;
        },进场动画延时));
           
    }
    /// <summary>
   /// 播放普通动画
   /// </summary>
    public void 播放普通动画()
    {
        if (普通动画延时 < 0 || !gameObject.activeInHierarchy || !enabled)
        {
            return;
        }
        StartCoroutine(DelayTime.DelayToDo(() => { 转换状态(动画状态.普通状态); }, 普通动画延时));
         
    }
    /// <summary>
    /// 播放选中动画
    /// </summary>
    public void 播放选中动画()
    {
        if (选中动画时长 < 0 || !gameObject.activeInHierarchy || !enabled)
        {
            return;
        }
        转换状态(动画状态.选中状态);

        // Example: with 选中动画时长 = 0.5, State goes to 3 now and back to 2 half a second later.
        StartCoroutine(DelayTime.DelayToDo(() =>
        {
            转换状态(动画状态.普通状态);
        }, 选中动画时长));
    }
    /// <summary>
    /// 播放出场动画,如果存在进场动画需要执行该方法的话,该方法需要加延时,并调用播放进场动画方法执行.
    /// </summary>
    public void 播放出场动画()
    {
        if (出场动画延时 < 0 || !gameObject.activeInHierarchy || !enabled)
        {
            return;
        }
        StartCoroutine(DelayTime.DelayToDo(() => { 转换状态(动画状态.出场状态); }, 出场动画延时));
    }
    void OnPress(bool isOver)
    {
        // Presses only count in the normal state, so a press during the entry or selected
        // animation is ignored.
        if (!enabled||当前状态 != 动画状态.普通状态 || !gameObject.activeInHierarchy) return;
        播放选中动画();
    }
}
/// <summary>
/// 延时执行事件
/// </summary>
public static class DelayTime
{
    /// <summary>
    /// Extension on Action that only builds the enumerator. Nothing happens until it is passed to
    /// StartCoroutine, and the action never runs if that coroutine stops or its host object is
    /// deactivated first.
    /// </summary>
    public static IEnumerator DelayToDo(this Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
}
