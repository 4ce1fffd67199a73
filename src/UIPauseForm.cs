/*
 * Shows the in-game pause popup with the current level's goal and the completion state of its
 * three missions, read from the running mission manager. Menu hides the form, calls
 * Game.pasueGame(false) and returns to the menu at once. Continue plays the hide animation, whose
 * end closes the popup and resumes play through the game form's countdown.
 */
using NorvaDex.Interfaces;
using NorvaDex.Patterns;
using UnityEngine;

/// <summary>
///     游戏中菜单基类
/// </summary>
public class UIPauseForm : BasePopupUI
{

    /// <summary>
    ///     目标进度状态
    /// </summary>
    private UISprite Progress;

    /// <summary>
    ///     目标描述
    /// </summary>
    private UILabel TargetText;

    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            Progress = trans.Find("Progress").GetComponent<UISprite>();
            TargetText = trans.Find("TargetText").GetComponent<UILabel>();
            AddAnimatorControlerList(trans);
        }
        Init();
        PlayShowAnimation();
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        // Runs Game.gc once the popup is fully shown.
        Game.gc();
    }

    /// <summary>
    ///     初始化目标状态
    /// </summary>
    private void Init()
    {
        TargetText.text = "本关目标:" + LevelMissionManager.GetInstace().GetCurrentMission(0).Describe;
        var iscompleted = false;
        var completedCount = 0;
        // Missions 0 to 2 fill Star1 to Star3: completed ones are white and the rest black, and
        // the completions are counted for the slider.
        for (var i = 1; i <= 3; i++)
        {
            iscompleted = LevelMissionManager.GetInstace().IsCurrentMissionComplete(i - 1);
            // completedCount runs from 0 to 3, the valid index range of TargetStarVaule.
            completedCount += iscompleted ? 1 : 0;
            trans.Find("Star" + i + "/Animation/TargetNum").GetComponent<UILabel>().text =
                LevelMissionManager.GetInstace().GetCurrentMission(i - 1).ClipDescribe;
            trans.Find("Star" + i + "/Animation").GetComponent<UISprite>().color = iscompleted
                ? Color.white
                : Color.black;
        }
        // The count picks the slider value, so 2 completed missions give TargetStarVaule[2] = 0.5.
        trans.Find("Progress").GetComponent<UISlider>().value = UIReadyForm.TargetStarVaule[completedCount];
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnClick(GameObject obj)
    {
        if (IsDelay)
        {
            return;
        }
        switch (obj.name)
        {
            case "Menu":
                Hide();
                Game.pasueGame(false);
                Facade.Instance.SendNotification((int) Game.GameAction.ReturnToMenu);
                break;
            case "Continue":
                PlayHideAnimation();
                break;
        }
    }

    public override void HideAnimationeEnd()
    {
        Hide();
        GameUIMediator.ClosePopupUI(trans);
        // Play resumes only after the popup is hidden and closed through the game UI mediator.
        UIGameForm.Instance.ResumeGameWithCountTime();
    }
}
