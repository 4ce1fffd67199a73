/*
 * Drives the car-upgrade popup for the car in Player.ChoseCarId. Show looks up the node tree once,
 * and then Init fills in the car name, quality sprite and life icons. UpdateState then redraws the
 * three abilities (SprintTime, Speed, Gas) from PlayerData and DTCarsData. Upgrade clicks go to
 * Upgrade, which charges coins, raises one ability by a level and redraws. The buy-all button only
 * starts billing. UpgradeMax sets all three abilities to their cap without a coin check. Levels
 * are stored in PlayerData with 9527 added, so reads subtract it and writes add it.
 */
using UnityEngine;
using NorvaDex.Patterns;
public class UIUpgradeCarForm : BasePopupUI
{
	public Transform UpgradeCarsCamera;
	UILabel CarName;
    
	Transform UpgradeFull;
	/// <summary>
	/// There are eight slots per ability: Grid nodes show the levels already bought and BG nodes
	/// show the levels this car can reach. LifeList holds five life icons.
	/// </summary>
	Transform[] SprintTimeList, SpeedList, GasList, SprintTimeBGList, SpeedBGList, GasBGList, LifeList;

	Transform SprintTime, SprintTimeUpgrade, SprintTimeCanUpgrade;
	UILabel SprintTimeCurrentAbility, SprintTimeNextLevelAbility;

	Transform Speed, SpeedUpgrade, SpeedCanUpgrade;
	UILabel SpeedCurrentAbility, SpeedNextLevelAbility;

	Transform Gas, GasUpgrade, GasCanUpgrade;
	UILabel GasCurrentAbility, GasNextLevelAbility;

	Transform ChoseParticle;
    AnimatorControler UpgradeFullAnim;

    /// <summary>
    /// ShowAnimationEnd sets this when guide 51 is pending, and Init clears it. While it is set,
    /// the next Upgrade click costs nothing and always upgrades SprintTime.
    /// </summary>
    bool isFreeUpgrade = false;

    public override void Show()
    {
        base.Show();
		// trans also acts as the "already cached" flag, so the lookups below run only on the first
		// Show and are reused after that.
		if (trans == null) {
            trans = transform;
			SprintTimeList = new Transform[8];
			SpeedList = new Transform[8];
			GasList = new Transform[8];
			SprintTimeBGList = new Transform[8];
			SpeedBGList = new Transform[8];
			GasBGList = new Transform[8];
			LifeList = new Transform[5];

			SprintTime = trans.Find("SprintTime");
			// Find paths are relative to the group node, and each group holds a child with the
			// same name, e.g. SprintTime/SprintTime/Upgrade.
			SprintTimeUpgrade = SprintTime.Find("SprintTime/Upgrade");
			SprintTimeCanUpgrade = SprintTime.Find("SprintTime/CanUpgrade");
			SprintTimeCurrentAbility = SprintTime.Find("SprintTime/CurrentAbility").GetComponent<UILabel>();
			// NextLevelAbility sits under CanUpgrade, so it is searched from that node rather than
			// from the group.
			SprintTimeNextLevelAbility = SprintTimeCanUpgrade.Find("NextLevelAbility").GetComponent<UILabel>();

			Speed = trans.Find("Speed");
			SpeedUpgrade = Speed.Find("Speed/Upgrade");
			SpeedCanUpgrade = Speed.Find("Speed/CanUpgrade");
			SpeedCurrentAbility = Speed.Find("Speed/CurrentAbility").GetComponent<UILabel>();
			SpeedNextLevelAbility = SpeedCanUpgrade.Find("NextLevelAbility").GetComponent<UILabel>();

			Gas = trans.Find("Gas");
			GasUpgrade = Gas.Find("Gas/Upgrade");
			GasCanUpgrade = Gas.Find("Gas/CanUpgrade");
			GasCurrentAbility = Gas.Find("Gas/CurrentAbility").GetComponent<UILabel>();
			GasNextLevelAbility = GasCanUpgrade.Find("NextLevelAbility").GetComponent<UILabel>();

            // Scene nodes are numbered from 1, so slot i maps to Grid(i+1) and BG(i+1): slot 0 is
            // Grid1 and slot 7 is Grid8.
            for (int i = 0; i < 8; i++)
			{
				SprintTimeList[i] = SprintTime.Find("SprintTime/Grid" + (i + 1));
				SprintTimeBGList[i] = SprintTime.Find("SprintTime/BG" + (i + 1));
				SpeedList[i] = Speed.Find("Speed/Grid" + (i + 1));
				SpeedBGList[i] = Speed.Find("Speed/BG" + (i + 1));
				GasList[i] = Gas.Find("Gas/Grid" + (i + 1));
				GasBGList[i] = Gas.Find("Gas/BG" + (i + 1));
			}
			
			for (int i = 0; i < 5; i++)
				LifeList[i] = trans.Find("Life/Life" + (i + 1));
			
			CarName = trans.Find("Title/CarName").GetComponent<UILabel>();
			UpgradeFull = trans.Find("UpgradeFull");
			ChoseParticle = trans.Find("ChoseParticle");
            UpgradeFullAnim = trans.Find("UpgradeFullAnim/Animation").GetComponent<AnimatorControler>();

            CarQuality = trans.Find("BG/Level").GetComponent<UISprite>();
            AddAnimatorControlerList(trans);
		}
		// Init runs on every Show, so the form shows the currently chosen car even though the node
		// lookups were cached earlier.
		Init();
		PlayShowAnimation();
    }
    UISprite CarQuality;
    void Init()
    {
        isFreeUpgrade = false;
		// The 3D car model is shown only when the game-scene mediator exists and is registered
		// with the Facade.
		if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
        {
            GameUIMediator.ShowCar(Player.ChoseCarId);
        }
		CarName.text = DTCarsData.Instance.carsData[Player.ChoseCarId].Name;
        // GetCarQuality gives an index into GameConfig.CARS_QUALITY_SPRITE, which picks the
        // quality badge sprite.
        CarQuality.spriteName = GameConfig.CARS_QUALITY_SPRITE[DTCarsData.Instance.GetCarQuality(Player.ChoseCarId)];
        UpgradeFullAnim.gameObject.SetActive(false);
		for (int i = 0; i < 5; i++) {
            // One icon is shown per point of the car's Life, up to five slots; a Life of 3 shows
            // Life1 to Life3.
            LifeList[i].gameObject.SetActive(i < DTCarsData.Instance.carsData[Player.ChoseCarId].Life);
		}
		
		UpdateState();
    }
	
	/// <summary>
	/// Redraws every ability row from saved data. Init, Upgrade and UpgradeMax call it. At the end
	/// it tells an enabled UISelectCarForm to refresh its mode.
	/// </summary>
	void UpdateState()
	{
        // The CanUpgrade node holds the next-level preview and is hidden once that ability reaches
        // its max level.
        SprintTimeCanUpgrade.gameObject.SetActive(!PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.SprintTime));
        SpeedCanUpgrade.gameObject.SetActive(!PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Speed));
        GasCanUpgrade.gameObject.SetActive(!PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Gas));

        SprintTime.Find("SprintTime/Max").gameObject.SetActive(PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.SprintTime));
        Speed.Find("Speed/Max").gameObject.SetActive(PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Speed));
        Gas.Find("Gas/Max").gameObject.SetActive(PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Gas));

        // All three icon tweens are turned off here, then each is turned back on as its row is
        // drawn below.
        SprintTime.Find("SprintTime/Icon").GetComponent<TweenRotation>().enabled = false;
        Speed.Find("Speed/Icon").GetComponent<TweenRotation>().enabled = false;
        Gas.Find("Gas/Icon").GetComponent<TweenRotation>().enabled = false;


        // SprintTime is shown with two decimals, so 3.5 becomes "3.50S"; Speed and Gas use the
        // default ToString.
        SprintTimeCurrentAbility.text = DTCarsData.Instance.GetAbility(Player.ChoseCarId, DTCarsData.CarsAbility.SprintTime).ToString("f2")+"S";
        SpeedCurrentAbility.text = DTCarsData.Instance.GetAbility(Player.ChoseCarId, DTCarsData.CarsAbility.Speed).ToString()+"Km/h";
        GasCurrentAbility.text = DTCarsData.Instance.GetAbility(Player.ChoseCarId, DTCarsData.CarsAbility.Gas).ToString()+"mL";

        // IsUpgradeFullState starts true and is ANDed with each row's max state, so it stays true
        // only when all three abilities are maxed.
        bool IsUpgradeFullState = true;
        bool IsUpgradeMaxState = PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.SprintTime);

        IsUpgradeFullState &= IsUpgradeMaxState;
        // ChoseParticle is moved to each row in turn and ends at the Gas row's position.
        ChoseParticle.localPosition = SprintTime.localPosition;
        SprintTimeUpgrade.gameObject.SetActive(!IsUpgradeMaxState);
        SprintTime.Find("SprintTime/Max").gameObject.SetActive(IsUpgradeMaxState);
        SprintTime.Find("SprintTime/Icon").GetComponent<TweenRotation>().enabled = true;
        if (!IsUpgradeMaxState)
        {
            // The preview asks DTCarsData for the value one level above the current one: with a
            // current level of 2, it shows the level 3 value.
            SprintTimeNextLevelAbility.text = DTCarsData.Instance.GetAbility(Player.ChoseCarId,
                PlayerData.GetCarAbilityLevel(Player.ChoseCarId, (int)DTCarsData.CarsAbility.SprintTime) + 1,
                DTCarsData.CarsAbility.SprintTime).ToString("f2") + "S";
            // The cost shown is the price of the next level, the same value Upgrade charges.
            SprintTime.Find("SprintTime/Upgrade/Upgrade/Cost").GetComponent<UILabel>().text = PlayerData.GetUpgradeCarCost(Player.ChoseCarId, DTCarsData.CarsAbility.SprintTime).ToString();
        }

        IsUpgradeMaxState = PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Speed);
        IsUpgradeFullState &= IsUpgradeMaxState;
        ChoseParticle.localPosition = Speed.localPosition;
        SpeedUpgrade.gameObject.SetActive(!IsUpgradeMaxState);
        Speed.Find("Speed/Max").gameObject.SetActive(IsUpgradeMaxState);
        Speed.Find("Speed/Icon").GetComponent<TweenRotation>().enabled = true;
        if (!IsUpgradeMaxState)
        {
            SpeedNextLevelAbility.text = DTCarsData.Instance.GetAbility(Player.ChoseCarId,
                PlayerData.GetCarAbilityLevel(Player.ChoseCarId, (int)DTCarsData.CarsAbility.Speed) + 1,
                DTCarsData.CarsAbility.Speed).ToString() + "Km/h";

            Speed.Find("Speed/Upgrade/Upgrade/Cost").GetComponent<UILabel>().text =
                PlayerData.GetUpgradeCarCost(Player.ChoseCarId, DTCarsData.CarsAbility.Speed).ToString();
        }

        IsUpgradeMaxState = PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Gas);
        IsUpgradeFullState &= IsUpgradeMaxState;
        ChoseParticle.localPosition = Gas.localPosition;
        GasUpgrade.gameObject.SetActive(!IsUpgradeMaxState);
        Gas.Find("Gas/Max").gameObject.SetActive(IsUpgradeMaxState);
        Gas.Find("Gas/Icon").GetComponent<TweenRotation>().enabled = true;
        if (!IsUpgradeMaxState)
        {
            GasNextLevelAbility.text = DTCarsData.Instance.GetAbility(Player.ChoseCarId,
                PlayerData.GetCarAbilityLevel(Player.ChoseCarId, (int)DTCarsData.CarsAbility.Gas) + 1,
                DTCarsData.CarsAbility.Gas).ToString() + "mL";
            Gas.Find("Gas/Upgrade/Upgrade/Cost").GetComponent<UILabel>().text =
                PlayerData.GetUpgradeCarCost(Player.ChoseCarId, DTCarsData.CarsAbility.Gas).ToString();
        }

        // The buy-all button stays visible while any ability is below max and is hidden once all
        // three are.
        UpgradeFull.gameObject.SetActive(!IsUpgradeFullState);

		for (int i = 0; i < 8; i++)
		{
            // CarsData holds level + 9527, so subtracting 9527 gives the bought level: a stored
            // 9530 lights Grid slots 0 to 2.
            SprintTimeList[i].gameObject.SetActive(i < PlayerData.CarsData[Player.ChoseCarId, 0]-9527);
            SpeedList[i].gameObject.SetActive(i < PlayerData.CarsData[Player.ChoseCarId, 1] - 9527);
            GasList[i].gameObject.SetActive(i < PlayerData.CarsData[Player.ChoseCarId, 2] - 9527);

            // MaxLevel is indexed 0 for SprintTime, 1 for Speed and 2 for Gas, matching the
            // CarsData columns; slots past the car's cap keep their BG hidden.
            SprintTimeBGList[i].gameObject.SetActive(i < DTCarsData.Instance.carsData[Player.ChoseCarId].MaxLevel[0]);
            SpeedBGList[i].gameObject.SetActive(i < DTCarsData.Instance.carsData[Player.ChoseCarId].MaxLevel[1]);
            GasBGList[i].gameObject.SetActive(i < DTCarsData.Instance.carsData[Player.ChoseCarId].MaxLevel[2]);
		}

		if (UISelectCarForm.Instance != null &&
            UISelectCarForm.Instance.enabled)
		{
            UISelectCarForm.Instance.UpdateMode();
		}
	}
	
    /// <summary>
    /// Turns off the upgrade camera and hides the car model before the base hide. ShowAnimationEnd
    /// turns the camera on again.
    /// </summary>
    public override void Hide()
    {
		UpgradeCarsCamera.gameObject.SetActive(false);
        
        if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
        {
            GameUIMediator.HideCar(Player.ChoseCarId);
        }
        base.Hide();
    }
    public override void OnClick(GameObject obj)
    {
        // No click does anything while IsDelay is set.
        if (IsDelay)
            return;
        switch (obj.name)
        {
            case "Close":
				// Closing from the main menu first refreshes the car info on UISelectCarForm.
				// HideAnimationeEnd completes the close after the hide animation.
				if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
				{
					UISelectCarForm.Instance.UpdateCarsInfo();
				}
                PlayHideAnimation();
                break;
            case "Upgrade":
                if (isFreeUpgrade)
                {
                    Upgrade(DTCarsData.CarsAbility.SprintTime);
                    return;
                }
                // The button sits two levels below its row node (SprintTime/Upgrade/Upgrade), so
                // the grandparent's name picks the ability; any other name does nothing.
                switch (obj.transform.parent.parent.name)
                {
                    case "SprintTime":
                        Upgrade(DTCarsData.CarsAbility.SprintTime);
                        break;
                    case "Speed":
                        Upgrade(DTCarsData.CarsAbility.Speed);
                        break;
                    case "Gas":
                        Upgrade(DTCarsData.CarsAbility.Gas);
                        break;
                }
                break;
            case "UpgradeFull":
                // Requests billing product 13 only where billing is supported; this click changes
                // no car data itself.
                if (IvyFacade.Instance.IsBillingSupported())
                    IvyFacade.Instance.DoBilling(13);
                break;
        }
    }

    /// <summary>
    /// Static, so other forms can call it. Returns true when the chosen car has at least one
    /// ability below max whose next upgrade the player can afford. Returns false at once if all
    /// three abilities are maxed; otherwise it checks each CarsAbility in declaration order.
    /// </summary>
    public static bool CanUpgrade()
    {
        if (PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Gas) &&
            PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Speed) &&
            PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.SprintTime))
            return false;
        System.Type type = typeof(DTCarsData.CarsAbility);
        string[] names = System.Enum.GetNames(type);
        foreach (var name in names)
        {
            DTCarsData.CarsAbility ability = (DTCarsData.CarsAbility)System.Enum.Parse(type, name);
            if (!PlayerData.IsCarUpgradeMax(Player.ChoseCarId, ability) &&
                PlayerData.IsCoinsEnough(PlayerData.GetUpgradeCarCost(Player.ChoseCarId, ability)))
                return true;
        }
        return false;
    }
    void Upgrade(DTCarsData.CarsAbility ChoseUpgradeAbility)
    {
        // The cost is read before the level changes, so it is the price of the next level.
        int cost = PlayerData.GetUpgradeCarCost(Player.ChoseCarId, ChoseUpgradeAbility);
        if (isFreeUpgrade)
        {
            isFreeUpgrade = false;
            // A free upgrade sets the cost to zero and clears the flag, so only one upgrade is
            // free.
            cost = 0;
            DTCarsData.Instance.carsData[0].Life = 2;
            
        }
        // With enough coins, this counts toward daily mission 3, raises the ability by one level,
        // deducts the cost and redraws. Otherwise the form hides and the buy-coins form opens.
        if (PlayerData.IsCoinsEnough(cost))
        {
            DailyMissionManager.Instance.UpdateMission(3, PlayerData.DailyMissionProgressArr[3] + 1, 0);
            // Saves the current level + 1 with 9527 added: a current level of 2 is saved as 9530.
            PlayerData.UpdateCarsData(Player.ChoseCarId, (int)ChoseUpgradeAbility,
                PlayerData.GetCarAbilityLevel(Player.ChoseCarId, (int)ChoseUpgradeAbility) + 9527 + 1);
            PlayerData.UpdateCoins(PlayerData.Coins - cost);

			if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
			{
				MainUIMediator.UpdateTopBar();
			}
			
			UpdateState();
        }
        else
        {
            Hide();
            Facade.Instance.SendNotification(Notifications.SHOW_BUY_COINS_FORM);
        }
        // Data is saved in both branches, including when no coins or levels changed.
        PlayerData.SavaData();
    }

    /// <summary>
    /// Sets all three abilities of the chosen car to their MaxLevel with no coin check. It also
    /// plays the full-upgrade animation, counts toward daily mission 3, redraws and saves.
    /// </summary>
    public void UpgradeMax()
    {
        DailyMissionManager.Instance.UpdateMission(3, PlayerData.DailyMissionProgressArr[3] + 1, 0);
        IsDelay = true;
        UpgradeFullAnim.gameObject.SetActive(true);
        foreach (var anim in UpgradeFullAnim.GetComponentsInChildren<AnimatorControler>())
        {
            anim.Show();
        }
		PlayerData.UpdateCarsData(Player.ChoseCarId, (int)DTCarsData.CarsAbility.Gas,
            DTCarsData.Instance.carsData[Player.ChoseCarId].MaxLevel[2] + 9527);
		PlayerData.UpdateCarsData(Player.ChoseCarId, (int)DTCarsData.CarsAbility.Speed,
            DTCarsData.Instance.carsData[Player.ChoseCarId].MaxLevel[1] + 9527);
		PlayerData.UpdateCarsData(Player.ChoseCarId, (int)DTCarsData.CarsAbility.SprintTime,
            DTCarsData.Instance.carsData[Player.ChoseCarId].MaxLevel[0] + 9527);
		UpdateState();
        IsDelay = false;
        PlayerData.SavaData();
    }

    /// <summary>
    /// Turns on the upgrade camera only after the show animation finishes. If guide 51 is pending,
    /// it arms the free upgrade, shows the guide and passes guide id 50 to
    /// PlayerData.UpdateGuideId.
    /// </summary>
    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        UpgradeCarsCamera.gameObject.SetActive(true);
        if (GuideManager.Instance.CheckGuide(51))
        {
            isFreeUpgrade = true;
            GuideManager.Instance.ShowGuide(51, this);
            PlayerData.UpdateGuideId(50, false);
        }
    }

    /// <summary>
    /// Closing animation end hides the form and sends CLOSE_UPGRADE_CAR_FORM.
    /// </summary>
    public override void HideAnimationeEnd()
    {
        Hide();
        Facade.Instance.SendNotification(Notifications.CLOSE_UPGRADE_CAR_FORM);
    }
}
