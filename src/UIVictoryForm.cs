/*
 * Runs the level-victory popup. Show marks the player car as completed and shows either the VIP
 * medal or the VIP reward, depending on VIP status. InitMission fills in the three mission
 * targets, pays coins for newly completed missions and merges them into the level's saved bitmask.
 * IsShowed is set in ShowAnimationEnd and cleared only by StartGame, so the next-level unlock runs
 * only on the first show. The buttons open the upgrade form, load the select-car or big-map scene
 * after adding the run's coins, or claim the VIP reward.
 */
using UnityEngine;
using NorvaDex.Patterns;
public class UIVictoryForm : BasePopupUI
{
    bool IsGetVipReward = false;
    Transform VipMedel;
    Transform VipReward;
    UILabel GetVipRewardLebel;

    bool IsShowed = false;
    public override void Show()
    {
        PlayerCar.completed = true;
        base.Show();
		if (trans == null) 
        {
            trans = transform;
            VipMedel = trans.Find("VipMedel");
            VipReward = trans.Find("VipReward");
            GetVipRewardLebel = trans.Find("VIPtiao/VIPtiao/GetVip/Label").GetComponent<UILabel>();
            AddAnimatorControlerList(trans);
		}
        VipMedel.gameObject.SetActive(!PlayerData.IsVip);
        VipReward.gameObject.SetActive(PlayerData.IsVip);
		InitMission();
        // IsShowed is set when the show animation ends, which may be at once, so it is read
        // first: unlock and save run only the first time the popup is shown.
        bool showed = IsShowed;
        PlayShowAnimation();
        if (showed)
            return;
        // Unlocks the next level only if it exists and is still locked, raising
        // Player.CurrentLevel if needed. Column 0 holds the mission bitmask plus 9527, so writing
        // 9527 saves an empty mask.
        if (Player.ChoseLevelId + 1 < LevelMissionManager.GetInstace().LevelAmount &&
            PlayerData.IsLevelLocked(Player.ChoseLevelId + 1))
        {
            if (Player.ChoseLevelId + 1 > Player.CurrentLevel)
                Player.CurrentLevel = Player.ChoseLevelId + 1;
            PlayerData.UpdateLevels(Player.ChoseLevelId + 1, 0, 9527);
        }
        PlayerData.SavaData();
    }
	void InitMission()
	{
        // The Menu dot is hidden when no upgrade is affordable; nothing here turns it back on.
        if (!UIUpgradeCarForm.CanUpgrade())
            trans.Find("Menu/Dot").gameObject.SetActive(false);
		trans.Find("TargetDescribe").GetComponent<UILabel>().text = LevelMissionManager.GetInstace().GetCurrentMission(0).Describe;
		int currentMissionNum = 0;
        bool IsComplete = false;
		int missionResult = 0;
		
		// Missions are numbered 1 to 3 in node names but 0 to 2 in data, hence the i - 1.
		for (int i = 1; i <= 3; i++)
		{
            IsComplete = LevelMissionManager.GetInstace().IsCurrentMissionComplete(i - 1);
            currentMissionNum += IsComplete ? 1:0;
            if (IsComplete)
            {
                // Each completed mission sets bit i - 1: missions 1 and 3 give 1 + 4 = 5.
                missionResult = missionResult + (1 << (i - 1));
                // Coins are paid only for missions not already recorded as complete for this
                // level.
                if (!PlayerData.IsMissionComplete(Player.ChoseLevelId, i - 1))
                {
                    PlayerData.UpdateCoins(PlayerData.Coins + LevelMissionManager.GetInstace().GetCurrentMission(i - 1).Reward);
                    TipsManager.AddTip(TipsManager.TipType.TipCoins, LevelMissionManager.GetInstace().GetCurrentMission(i - 1).Reward);
                }
            }
			trans.Find("TargetInfo/Target" + i + "/Animation/Reward/CoinsNum").GetComponent<UILabel>().text = 
                LevelMissionManager.GetInstace().GetCurrentMission(i - 1).Reward.ToString();
            trans.Find("TargetInfo/Target" + i + "/Animation/Completed").gameObject.SetActive(IsComplete);
			
			
			trans.Find("Target/Animation/TargetNum" + i).GetComponent<UILabel>().text = 
                LevelMissionManager.GetInstace().GetCurrentMission(i - 1).ClipDescribe;
            trans.Find("Target/Star" + i + "/Animation/Star").GetComponent<UISprite>().color = 
                IsComplete ? Color.white : Color.black;
		}
        if (IsShowed)
            return;
		// The slider value is looked up in UIReadyForm.TargetStarVaule by the number of completed
		// missions, 0 to 3.
		trans.Find("Target/Animation").GetComponent<UISlider>().value = UIReadyForm.TargetStarVaule[currentMissionNum];
        
		// Removes the 9527, ORs in this run's bits so earlier completions stay, then adds 9527
		// back: a stored 9528 (bit 0) with mask 4 becomes 9532.
		PlayerData.LevelData[Player.ChoseLevelId, 0] = ((PlayerData.LevelData[Player.ChoseLevelId, 0] - 9527) | missionResult) + 9527;
		PlayerData.UpdateLevels(Player.ChoseLevelId, 0, PlayerData.LevelData[Player.ChoseLevelId, 0]);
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
            case "Menu":
                Hide();
                Facade.Instance.SendNotification(Notifications.SHOW_UPGRADE_CAR_FORM);
                break;
            case "Continue":
                Hide();
                GameUIMediator.ClosePopupUI(trans);
                // UIGameForm.GameCoins carries 9527 on top of the run's coins, so subtracting it
                // credits only the coins earned.
                PlayerData.UpdateCoins(PlayerData.Coins + UIGameForm.Instance.GameCoins-9527);
                Facade.Instance.SendNotification(Notifications.LOADING_TO_SELECTCAR);
				break;
            case "GetVip":
                if (PlayerData.IsVip)
                    GetVip();
                else
                {
                    Hide();
                    Facade.Instance.SendNotification(Notifications.SHOW_VIP_FORM);
                }
                break;
            case "StartEndless":
                Hide();
                GameUIMediator.ClosePopupUI(trans);
                PlayerData.UpdateCoins(PlayerData.Coins + UIGameForm.Instance.GameCoins-9527);
                Facade.Instance.SendNotification(Notifications.LOADING_TO_BIG_MAP);
				break;
        }
    }

    void StartGame()
	{
        // Clearing IsShowed lets the next Show run the level unlock and save again.
        IsShowed = false;
        Facade.Instance.SendNotification(Notifications.LOADING_TO_GAME);
	}

    public override void HideAnimationeEnd()
    {
        
    }

    public void GetVip()
    {
        // IsGetVipReward makes the 200-coin reward one-time for this form instance. The coins then
        // fly from the VipReward sprite to the in-game coin counter.
        if (IsGetVipReward)
            return;
        IsGetVipReward = true;
        PlayerData.UpdateCoins(PlayerData.Coins + 200);
        TipsManager.AddTip(TipsManager.TipType.TipCoins, 200);
        TipsManager.FlappyCoins(trans.localPosition +
            trans.Find("VipReward").localPosition +
            trans.Find("VipReward/Sprite").localPosition,
            UIGameForm.Instance.CoinPos, 10);
        GetVipRewardLebel.text = "已领取";
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        // This flag is what stops a later Show from unlocking and saving again.
        IsShowed = true;
        Game.gc();
    }

}
