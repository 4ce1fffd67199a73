/*
 * Handles a tutorial trigger placed in a level. When the player car enters it, the trigger writes
 * the shared static guide state, can pause the game, and shows a UI guide or asks the player car
 * to show one; the End type also ends the tutorial. The static fields are shared by all instances,
 * and every instance's Start resets them, to tutorial mode only for a guiding player on the first
 * level of the first scene in MyScene mode.
 */
using UnityEngine;

public class GuideItem : MonoBehaviour
{
    public enum GuideType // your custom enumeration
            {
                None,
                Left,
                Right,
                Up,
                Down,
                End,
            };

    public GuideType guideType = GuideType.Up;

    public int guideId = 1;

    /// <summary>
    /// 可由玩家自由操控操作
    /// </summary>
    public bool freeTouch = true;

    /// <summary>
    /// 引导显示时间
    /// </summary>
    public float showTime = 2f;

    /// <summary>
    /// 是否需要暂停游戏
    /// </summary>
    public bool pauseGame;

    /// <summary>
    /// 仅触发一次
    /// </summary>
    public bool onlyOnce;

    /// <summary>
    /// 唯一标识符
    /// </summary>
    public string onceFlag = "NONE";

    /// <summary>
    /// Per instance, so each trigger reacts only to its first player contact.
    /// </summary>
    private bool hittedCar;

    /// <summary>
    /// Static, so the most recently entered trigger overwrites these for everyone.
    /// </summary>
    public static GuideType curGuideType = GuideType.None;

    public static int curGuideId = 1;

    public static bool fixTouch = false;

    public static bool guideOver = true;
    void Start()
    {
        // Only per-frame updates are switched off; the trigger callback below still runs.
        enabled = false;

        fixTouch = false;
        guideOver = true;
        //新手阶段
        if (PlayerData.IsGuiding && Game.gameMode == Game.GameMode.MyScene && Game.curSceneId == 0 && Game.curLevelId == 0)
        {
            fixTouch = true;
            guideOver = false;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (!hittedCar)
        {
            if (col.transform.name.Equals("Player"))
            {
                hittedCar = true;
                //仅出发一次
                if (onlyOnce)
                {
                    // The PlayerPrefs default of 1 means never seen. After the first time, -1 is
                    // stored and saved, so later sessions skip the guide and only release fixed
                    // touch.
                    if (PlayerPrefs.GetInt(onceFlag, 1) < 0)
                    {
                        fixTouch = false;
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetInt(onceFlag, -1);
                        PlayerPrefs.Save();
                    }
                }

                curGuideType = guideType;
                curGuideId = guideId;

                //操控固定
                if (freeTouch)
                    fixTouch = false;
                else
                    fixTouch = true;

                if (pauseGame)
                {
                    UIGameForm.IsGamePause = true;
                }

                if (guideType == GuideType.End)
                {
                    guideOver = true;
                    PlayerData.UpdateIsGuiding(false);
                    UIGameForm.Instance.ShowUI();
                    if (curGuideId != -1)
                    {
                        UIGameForm.Instance.ShowGuide(curGuideId);
                        if (showTime > 0)
                        {
                            // The lambda reads the static curGuideId when the delay ends, so it
                            // hides whichever guide id is current at that moment.
                            DelayInvoke.delayDo(() =>
                            {
                                UIGameForm.Instance.HideGuide(curGuideId);
                            }, showTime);
                        }
                    }
                }
                else if (guideType == GuideType.None)
                {
                    if (curGuideId != -1)
                    {
                        // Same show-and-auto-hide as End, but without ending the tutorial.
                        UIGameForm.Instance.ShowGuide(curGuideId);
                        if (showTime > 0)
                        {
                            DelayInvoke.delayDo(() =>
                            {
                                UIGameForm.Instance.HideGuide(curGuideId);
                            }, showTime);
                        }
                    }
                }
                else
                {
                    // Directional types are shown by the player car instead of by the UI form.
                    PlayerCar.instance.showGuide();
                }
            }
        }
    }
}
