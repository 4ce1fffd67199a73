/*
 * Shows the popup for a chosen level before it starts: mission rewards, saved completion state and
 * star progress for Player.ChoseLevelId, plus a key requirement on boss levels. Start enters the
 * game and spends one key on boss levels. ShowAnimationEnd may open a guide step for level 1 or
 * level 2.
 */
using NorvaDex.Interfaces;
using NorvaDex.Patterns;
using UnityEngine;

/// <summary>
///     点击关卡后的界面
/// </summary>
public class UIReadyForm : BasePopupUI
{
    /// <summary>
    ///     星星状态图
    /// </summary>
    public static readonly float[] TargetStarVaule = {0, 0.1f, 0.5f, 1.0f};

    /// <summary>
    ///     钥匙
    /// </summary>
    private Transform Key;
    private Transform NeedKey;

    private UILabel KeyNum;

    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            Key = trans.Find("Start/Key");
            NeedKey = trans.Find("ReadyBG/NeedKey");
            KeyNum = NeedKey.Find("KeyNum").GetComponent<UILabel>();
            AddAnimatorControlerList(trans);
        }
        InitMission();
        PlayShowAnimation();
    }

    /// <summary>
    ///     填充目标完成状态
    /// </summary>
    private void InitMission()
    {
        trans.Find("TargetDescribe").GetComponent<UILabel>().text =
            LevelMissionManager.GetInstace().GetCurrentMission(0).Describe;
        var iscompleted = false;//三个任务有没有完成
        for (var i = 1; i <= 3; i++) //上面的表示
        {
            // Completion comes from saved player data for the chosen level, not from the running
            // mission state used by the pause form.
            iscompleted = PlayerData.IsMissionComplete(Player.ChoseLevelId, i - 1);
            trans.Find("TargetInfo/Target" + i + "/Animation/Reward/CoinsNum")
                .GetComponent<UILabel>()
                .text = LevelMissionManager.GetInstace().GetCurrentMission(i - 1).Reward.ToString();
            trans.Find("TargetInfo/Target" + i + "/Animation/Completed").gameObject.SetActive(iscompleted);
            trans.Find("Target/Animation/TargetNum" + i)
                .GetComponent<UILabel>()
                .text = LevelMissionManager.GetInstace().GetCurrentMission(i - 1).ClipDescribe;
            trans.Find("Target/Star" + i + "/Animation/Star").GetComponent<UISprite>().color = iscompleted
                ? Color.white
                : Color.black;
        }
        // The star count indexes TargetStarVaule, so it must be 0 to 3; 1 star gives a fill of
        // 0.1.
        var stars = PlayerData.GetLevelStars(Player.ChoseLevelId);
        trans.Find("Target/Animation").GetComponent<UISlider>().value = TargetStarVaule[stars];
        if (LevelMissionManager.GetInstace().IsBossLevelList[Player.ChoseLevelId])
        {
            Key.gameObject.SetActive(true);
            // The label shows LevelKeys minus 9527, so a stored 9530 shows 3. The key icon is
            // tinted black when that difference is 0.
            Key.GetComponent<UISprite>().color = PlayerData.LevelKeys == 9527 ? Color.black : Color.white;
            NeedKey.gameObject.SetActive(true);
            KeyNum.text = (PlayerData.LevelKeys - 9527).ToString();
        }
        else
        {
            Key.gameObject.SetActive(false);
            NeedKey.gameObject.SetActive(false);
        }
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
            case "Close":
                PlayHideAnimation();
                break;
            case "Start":
                if (LevelMissionManager.GetInstace().IsBossLevelList[Player.ChoseLevelId])
                {
                    // Entry needs a stored value above 9527. The decrement is written into
                    // PlayerData.LevelKeys and the new value is passed to UpdateLevelKeys, so 9530
                    // becomes 9529 and the label then shows 2.
                    if (PlayerData.LevelKeys > 9527)
                    {
                        PlayerData.UpdateLevelKeys(PlayerData.LevelKeys -= 1);
                        StartGame();
                        KeyNum.text = (PlayerData.LevelKeys - 9527).ToString();
                    }
                    else
                    {
                        TipsManager.AddTip("关卡钥匙不足，无法进入此关卡");
                    }
                }
                else
                {
                    StartGame();
                }
                break;
        }
    }

    /// <summary>
    ///     启动游戏
    /// </summary>
    private void StartGame()
    {
        // Sets IsDelay so no further clicks are handled while the game scene is entered.
        IsDelay = true;
        Game.gameMode = Game.GameMode.Level;
        Hide();
        MainUIMediator.ClosePopupUI(trans);
        // On level 1, while guide 22 is still pending, the pet choice is reset to 0.
        if (Player.ChoseLevelId == 1 && GuideManager.Instance.CheckGuide(22))
        {
            Player.ChosePetId = 0;
        }
        Facade.Instance.SendNotification((int) Game.GameAction.EnterGameScene);
    }

    public override void HideAnimationeEnd()
    {
        Hide();
        MainUIMediator.ClosePopupUI(trans);
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        // At most one guide is shown: Enter4Level on level 1 takes priority, and SelectSecondPet
        // on level 2 is checked only when the first case does not apply.
        if (Player.ChoseLevelId == 1 && !PlayerData.IsLevelLocked(1) &&
            GuideManager.Instance.CheckGuide((int) GuideManager.GuideType.Enter4Level))
        {
            GuideManager.Instance.ShowGuide((int) GuideManager.GuideType.Enter4Level, this);
        }
        else
        {
            if (Player.ChoseLevelId == 2 && !PlayerData.IsLevelLocked(2) &&
                GuideManager.Instance.CheckGuide((int) GuideManager.GuideType.SelectSecondPet))
            {
                GuideManager.Instance.ShowGuide((int) GuideManager.GuideType.SelectSecondPet, this);
            }
        }
    }
}
