/*
 * Runs the failure popup. On Show it marks the car as failed, fills in the current level's mission
 * descriptions and rewards, and plays the show animation. The Menu button opens car upgrades.
 * Continue adds the run's coins to PlayerData and then loads car selection.
 */
using UnityEngine;
using NorvaDex.Interfaces;
using NorvaDex.Patterns;

public class UIFailedForm : BasePopupUI
{
    public override void Show()
    {
        PlayerCar.failed = true;
        base.Show();
        // trans is cached on the first Show, and the animator list is registered only then, so
        // later shows do not add it again.
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);//此UI显示，会有动画控制器。新创建的时候添加。
        }
        InitMission();
        PlayShowAnimation();
    }

    void InitMission()
    {
        trans.Find("Menu/Dot").gameObject.SetActive(UIUpgradeCarForm.CanUpgrade());
        trans.Find("TargetDescribe").GetComponent<UILabel>().text = LevelMissionManager.GetInstace().GetCurrentMission(0).Describe;
        // The failure screen marks no mission as completed and sets the star slider to status 0.
        bool IsComplete = false;
        int status = 0;

        // Targets 1 to 3 read missions 0 to 2, so the current level needs at least three missions.
        for (int i = 1; i <= 3; i++)
        {
            trans.Find("TargetInfo/Target" + i + "/Animation/Reward/CoinsNum").GetComponent<UILabel>().text = LevelMissionManager.GetInstace().GetCurrentMission(i - 1).Reward.ToString();
            trans.Find("TargetInfo/Target" + i + "/Animation/Completed").gameObject.SetActive(IsComplete);
            trans.Find("Target/Animation/TargetNum" + i).GetComponent<UILabel>().text = LevelMissionManager.GetInstace().GetCurrentMission(i - 1).ClipDescribe;
        }
        trans.Find("Target/Animation").GetComponent<UISlider>().value = UIReadyForm.TargetStarVaule[status];
    }


    public override void Hide()
    {
        base.Hide();
    }

    public override void OnClick(GameObject obj)
    {
        if (IsDelay)//检查延时；
            return;
        switch (obj.name)
        {
            case "Menu":
                {
                    Hide();
                    Facade.Instance.SendNotification(Notifications.SHOW_UPGRADE_CAR_FORM);
                    break;
                }
            case "Continue":
                {
                    Hide();
                    GameUIMediator.ClosePopupUI(trans);
                    // GameCoins carries the 9527 offset, which is subtracted before the amount is
                    // added to the stored total.
                    PlayerData.UpdateCoins(PlayerData.Coins + UIGameForm.Instance.GameCoins - 9527);
                    Facade.Instance.SendNotification(Notifications.LOADING_TO_SELECTCAR);
                    break;
                }
        }
    }

    public override void HideAnimationeEnd()
    {
        Hide();
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        Game.gc();
    }
}
