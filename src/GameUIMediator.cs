/*
 * Drives the in-race popup UI through notifications. OnRegister finds every form under the scene's
 * popup and game UI roots, hides them all, and destroys the forms that the game mode or the
 * player's purchases make irrelevant. HandleNotification then shows forms, appends them to a
 * static popup list, switches scenes or applies billing results. The last entry of that list
 * counts as the topmost popup: isCurrentTransform uses it to pick which form hears about a
 * purchase success or failure, and ClosePopupUI uses it to re-show the form beneath. The static
 * helpers go through Instance, so OnRegister must have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NorvaDex.Patterns;
using NorvaDex.Interfaces;
using Prime31.GoKitLite;

public class GameUIMediator : Mediator {

	/// <summary>
	/// Set by OnRegister; every static helper below dereferences it.
	/// </summary>
	public static GameUIMediator Instance = null;
	private Transform PopUpUIRoot;
	private Transform GameUIRoot;
	private UIPauseForm pauseForm;
	private UIVictoryForm victoryForm;
    private UIReviveForm reviveForm;
	private UIFailedForm failedForm;
	private UIEndlessCompleteForm endlessCompleteForm;
	private UIEndlessPauseForm endlessPauseForm;
	private UISprite WhiteMask;
	private UIUpgradeCarForm upgradeCarForm;
	private UIRolesGiftForm rolesGiftForm;
	private UIAstronautAndUFOForm astronautAndUFOForm;
	private UIBuyCoinsForm buyCoinsForm;
	private UIVipForm vipForm;
	private UIRecommendForm recommendForm;
	private UIStarRewardForm starRewardForm;
	private UIGiftForm giftForm;
	private UILoadingForm loadingForm;
	private UIRankForm rankForm;	

    /// <summary>
    /// Indexed by car id (PlayerCar0..PlayerCar7) and role id (Man0..Man4); both are filled by
    /// InitModle.
    /// </summary>
    private Transform[] CarsModleList;
    private Transform[] RolesModleList;

	public override void OnRegister(){
		Instance = this; 
        AudioPlayer.instance.updateSoundState(PlayerData.IsSoundOn);
        AudioPlayer.instance.updateMusicState(PlayerData.IsMusicOn);

        // PopupUIList is static and outlives this mediator, so it is emptied here to drop
        // transforms left from a previous scene.
        PopupUIList.Clear();
		
		// Each lookup below uses a fixed hierarchy path; if an object is missing, Find returns
		// null and the following GetComponent call throws.
		loadingForm = GameObject.Find("/LoadingRoot/LoadingCam/UILoadingForm").GetComponent<UILoadingForm>();
		loadingForm.Hide();

		PopUpUIRoot = GameObject.Find("/PopupUI/Anchor").transform;
		PopUpUIRoot.Find("TipsManager").gameObject.SetActive(true);

		pauseForm = PopUpUIRoot.Find("UIPauseForm").GetComponent<UIPauseForm>();
		victoryForm = PopUpUIRoot.Find("UIVictoryForm").GetComponent<UIVictoryForm>();
		reviveForm = PopUpUIRoot.Find("UIReviveForm").GetComponent<UIReviveForm>();
		failedForm = PopUpUIRoot.Find("UIFailedForm").GetComponent<UIFailedForm>();
		endlessCompleteForm = PopUpUIRoot.Find("UIEndlessCompleteForm").GetComponent<UIEndlessCompleteForm>();
		endlessPauseForm = PopUpUIRoot.Find("UIEndlessPauseForm").GetComponent<UIEndlessPauseForm>();
		upgradeCarForm = PopUpUIRoot.Find("UIUpgradeCarForm").GetComponent<UIUpgradeCarForm>();
		rolesGiftForm = PopUpUIRoot.Find("UIRolesGiftForm").GetComponent<UIRolesGiftForm>();
		astronautAndUFOForm = PopUpUIRoot.Find("UIAstronautAndUFOForm").GetComponent<UIAstronautAndUFOForm>();
		buyCoinsForm = PopUpUIRoot.Find("UIBuyCoinsForm").GetComponent<UIBuyCoinsForm>();
		vipForm = PopUpUIRoot.Find("UIVipForm").GetComponent<UIVipForm>();
		recommendForm = PopUpUIRoot.Find("UIRecommendForm").GetComponent<UIRecommendForm>();
		starRewardForm = PopUpUIRoot.Find("UIStarRewardForm").GetComponent<UIStarRewardForm>();
		giftForm = PopUpUIRoot.Find("UIGiftForm").GetComponent<UIGiftForm>();
		rankForm = PopUpUIRoot.Find("UIRankForm").GetComponent<UIRankForm>();

		GameUIRoot = GameObject.Find("/GameUI/Anchor").transform;
		WhiteMask = GameUIRoot.Find("WhiteMask").GetComponent<UISprite>();

		// Every form starts hidden, and the vip-revive flag is copied from the player data once
		// here.
		pauseForm.Hide();
		victoryForm.Hide();
        reviveForm.Hide();
        reviveForm.IsVipRevive = PlayerData.IsVip;
		failedForm.Hide();
		endlessPauseForm.Hide();
		endlessCompleteForm.Hide();
		upgradeCarForm.Hide();
		rolesGiftForm.Hide();
		astronautAndUFOForm.Hide();
		buyCoinsForm.Hide();
		vipForm.Hide();
		recommendForm.Hide();
		starRewardForm.Hide();
		giftForm.Hide();
		rankForm.Hide();

		// Forms for the other game mode are destroyed: Endless keeps the rank and endless forms,
		// and every other mode keeps victory, failed and pause.
		if(Game.gameMode == Game.GameMode.Endless){
			UnityEngine.Object.Destroy(victoryForm.gameObject);
			UnityEngine.Object.Destroy(failedForm.gameObject);
			UnityEngine.Object.Destroy(pauseForm.gameObject);
		}else{
			UnityEngine.Object.Destroy(rankForm.gameObject);
			UnityEngine.Object.Destroy(endlessCompleteForm.gameObject);
			UnityEngine.Object.Destroy(endlessPauseForm.gameObject);
		}

		// Forms for offers the player already owns are removed: VIP, the new-player gift, and the
		// astronaut/UFO form once both car 7 and role 4 are unlocked.
		if(PlayerData.IsVip){
			UnityEngine.Object.Destroy(vipForm.gameObject);
		}

		if(PlayerData.IsBuyNewGuyGift){
			UnityEngine.Object.Destroy(giftForm.gameObject);
		}
		if(!PlayerData.IsCarLocked(7) && !PlayerData.IsRoleLocked(4)){
			UnityEngine.Object.Destroy(astronautAndUFOForm.gameObject);
		}

		InitModle ();
	}
	/// <summary>
	/// Hides the model container and every model, caching 5 role transforms (Man0 to Man4) and 8
	/// car transforms (PlayerCar0 to PlayerCar7) from the revive form's platform. Each child must
	/// exist, or the SetActive call on the null result throws.
	/// </summary>
	private void InitModle(){
        reviveForm.CarsAndRoles.gameObject.SetActive(false);

        Transform RolesFolder = reviveForm.CarsAndRoles.Find("Platform/Roles"); 
        RolesModleList = new Transform[5];
        for (int i = 0; i < RolesModleList.Length; i++)
        {
            RolesModleList[i] = RolesFolder.Find("Man" + i);
            RolesModleList[i].gameObject.SetActive(false);
        }

        Transform CarsFloder = reviveForm.CarsAndRoles.Find("Platform/Cars"); 
        CarsModleList = new Transform[8];
        for (int i = 0; i < CarsModleList.Length; i++)
        {
            CarsModleList[i] = CarsFloder.Find("PlayerCar" + i);
            CarsModleList[i].gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// HandleNotification receives only the ids listed here, and its switch has a case for each
	/// one.
	/// </summary>
	public override IList<int> ListNotificationInterests ()
	{
		List<int> NotificationList = new List<int>();	
		NotificationList.Add ((int)NotificationEnum.UI_PAUSE);
		NotificationList.Add ((int)NotificationEnum.UI_GAMECOMPLETE);
		NotificationList.Add ((int)NotificationEnum.UI_REVIVE);
		NotificationList.Add ((int)NotificationEnum.UI_PLAYAGAIN);
		NotificationList.Add ((int)NotificationEnum.UI_MENU);
		NotificationList.Add ((int)NotificationEnum.UI_NEXTLEVEL);
		NotificationList.Add ((int)NotificationEnum.UI_BACKTOLEVEL);
		NotificationList.Add ((int)NotificationEnum.UI_GAMEOVER);
		NotificationList.Add ((int)NotificationEnum.UI_ENDLESSCOMPLETE);
		NotificationList.Add ((int)NotificationEnum.UI_UPGRADE_CAR);
		NotificationList.Add ((int)NotificationEnum.UI_ROLE_CAR_GIFT);
		NotificationList.Add ((int)NotificationEnum.UI_ASTRONAUT_UFO);
		NotificationList.Add ((int)NotificationEnum.UI_BUY_COINS);
		NotificationList.Add ((int)NotificationEnum.UI_VIP);
		NotificationList.Add ((int)NotificationEnum.UI_RECOMMEND);
		NotificationList.Add ((int)NotificationEnum.UI_STAR_REWARD);
		NotificationList.Add ((int)NotificationEnum.UI_GIFT);
		NotificationList.Add ((int)NotificationEnum.UI_RANK);
		NotificationList.Add ((int)NotificationEnum.UI_CLOSEVIPFORM);
		NotificationList.Add ((int)NotificationEnum.UI_CLOSEUPGRADEFORM);
		NotificationList.Add((int)NotificationEnum.BILLING_BUY_COINS);
		NotificationList.Add((int)NotificationEnum.BILLING_SEND_GIFT);
		NotificationList.Add((int)NotificationEnum.BILLING_FAILED);
		return NotificationList;
	}

	public override void HandleNotification (INotification notification)
	{
		// Popup cases show a form and append its transform, which makes it the topmost popup for
		// isCurrentTransform and ClosePopupUI.
		switch(notification.Name){
		case (int)NotificationEnum.UI_PAUSE:
            PlayerCar.instance.resetFlashMaterial ();
			if(Game.gameMode == Game.GameMode.Endless){
				endlessPauseForm.Show ();
				PopupUIList.Add(endlessPauseForm.trans);
			}else{
				pauseForm.Show ();
				PopupUIList.Add(pauseForm.trans);
			}
			break;

		case (int)NotificationEnum.UI_GAMECOMPLETE:
            PlayerCar.instance.resetFlashMaterial ();
			// Guards against a repeated completion notice, so the daily mission update and the
			// list entry happen once while the victory form is visible.
			if(victoryForm.gameObject.activeInHierarchy){
				return;
			}
			// Passes the stored progress of mission slot 0 plus one; for example, a stored 2 sends
			// 3.
			DailyMissionManager.Instance.UpdateMission(
				0,
				PlayerData.DailyMissionProgressArr[0]+1,
				0
				);
			victoryForm.Show ();
			PopupUIList.Add(victoryForm.trans);
			break;

		case (int)NotificationEnum.UI_REVIVE:
            PlayerCar.instance.resetFlashMaterial ();
			reviveForm.Show ();
			PopupUIList.Add(reviveForm.trans);
			break;

		case (int)NotificationEnum.UI_GAMEOVER:
            PlayerCar.instance.resetFlashMaterial ();
			failedForm.Show ();
			PopupUIList.Add(failedForm.trans);
			break;

		case (int)NotificationEnum.UI_ENDLESSCOMPLETE:
			endlessCompleteForm.Show ();
			PopupUIList.Add(endlessCompleteForm.trans);
			break;

		case (int)NotificationEnum.UI_UPGRADE_CAR:
			upgradeCarForm.Show();
			// The upgrade form shows the currently chosen car model on the shared platform.
			ShowCar(Player.ChoseCarId);
			PopupUIList.Add(upgradeCarForm.trans);
			break;

		case (int)NotificationEnum.UI_ROLE_CAR_GIFT:
			rolesGiftForm.Show();
			PopupUIList.Add(rolesGiftForm.trans);
			break;

		case (int)NotificationEnum.UI_ASTRONAUT_UFO:
			astronautAndUFOForm.Show();
			PopupUIList.Add(astronautAndUFOForm.trans);
			break;

		case (int)NotificationEnum.UI_VIP:
			vipForm.Show();
			PopupUIList.Add(vipForm.trans);
			break;

		case (int)NotificationEnum.UI_BUY_COINS:
			buyCoinsForm.Show();
			PopupUIList.Add(buyCoinsForm.trans);
			break;

		case (int)NotificationEnum.UI_RECOMMEND:
			recommendForm.Show();
			PopupUIList.Add(recommendForm.trans);
			break;

		case (int)NotificationEnum.UI_STAR_REWARD:
			starRewardForm.Show();
			PopupUIList.Add(starRewardForm.trans);
			break;

		case (int)NotificationEnum.UI_GIFT:
			giftForm.Show();
			PopupUIList.Add(giftForm.trans);
			break;

		case (int)NotificationEnum.UI_RANK:
			// Declared as null first so the lambda can refer to itself and unsubscribe. It removes
			// itself on both success and failure, so only one leaderboard reply is handled per
			// subscription.
			Action<bool, string> onResult = null;
			onResult = (success, json) =>
			{
				// The endless complete form stays in its delayed state from the request until this
				// reply arrives.
				endlessCompleteForm.IsDelay = false;
				if(success){
					// The endless complete form is hidden, but its list entry stays below the rank
					// form, so closing the rank form through ClosePopupUI shows it again.
					endlessCompleteForm.Hide();
					rankForm.setRankInfo(json);
					rankForm.Show();
					PopupUIList.Add(rankForm.trans);
					FacadeListener.OnIvyGetLeaderBoardsEvent -= onResult;
				}
				else
				{
					TipsManager.AddTip(GameConfig.CONNECT_SERVER_FAILED_STR[1]);
					FacadeListener.OnIvyGetLeaderBoardsEvent -= onResult;
				}
			};
			FacadeListener.OnIvyGetLeaderBoardsEvent -= onResult;
			FacadeListener.OnIvyGetLeaderBoardsEvent += onResult;
			IvyFacade.Instance.RequestIvyLeaderBoardsData("DT_Rank",0 ,20);
			endlessCompleteForm.IsDelay = true;
			break;

		case (int)NotificationEnum.UI_MENU:
			// Every scene change goes through LoadScene with a target scene name and the id of the
			// form the loader should open.
			LoadScene ("UI", Notifications.LOADING_TO_MAIN);
			break;

		case (int)NotificationEnum.UI_NEXTLEVEL:
			LoadScene ("UI", Notifications.LOADING_TO_SELECTCAR);
			break;

		case (int)NotificationEnum.UI_PLAYAGAIN:
			LoadScene ("Game", Notifications.LOADING_TO_GAME);
			break;

		case (int)NotificationEnum.UI_BACKTOLEVEL:
			LoadScene ("UI", Notifications.LOADING_TO_BIG_MAP);
			break;
		case (int)NotificationEnum.UI_CLOSEVIPFORM:
			// Closing goes through ClosePopupUI, so the list is popped and the form beneath
			// reappears.
			ClosePopupUI(vipForm.trans);
			break;
		case (int)NotificationEnum.UI_CLOSEUPGRADEFORM:
			ClosePopupUI(upgradeCarForm.trans);
			break;

		case (int)NotificationEnum.BILLING_BUY_COINS:
			// Body must be a boxed int billing id; any other type makes the cast throw.
			PaymentSuccess ((int)notification.Body);
			break;

		case (int)NotificationEnum.BILLING_SEND_GIFT:
			// A gift billing success needs no UI action here.
			break;

		case (int)NotificationEnum.BILLING_FAILED:
			PaymentFailed((int)notification.Body);
			break;
		}
	}

    /// <summary>
    /// Activates the shared model platform and shows only the model whose index equals carId. For
    /// example, carId 3 leaves just PlayerCar3 active, and an id outside 0 to 7 leaves every car
    /// hidden. Builds the lists on first use if InitModle has not run.
    /// </summary>
    public static void ShowCar(int carId)
    {
        Instance.reviveForm.CarsAndRoles.gameObject.SetActive(true);
        if (Instance.CarsModleList == null)
        {
            Instance.InitModle();
        }
        for (int i = 0; i < Instance.CarsModleList.Length; i++)
        {
            Instance.CarsModleList[i].gameObject.SetActive(i == carId);
        }
    }

    /// <summary>
    /// Hides the platform and only the carId model, so carId must be 0 to 7; the other models keep
    /// their state but are invisible while the platform is off.
    /// </summary>
    public static void HideCar(int carId)
    {
        Instance.reviveForm.CarsAndRoles.gameObject.SetActive(false);
        if (Instance.CarsModleList != null)
        {
            Instance.CarsModleList[carId].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Works the same as ShowCar for the five role models Man0 to Man4.
    /// </summary>
    public static void ShowRole(int roleId)
    {
        Instance.reviveForm.CarsAndRoles.gameObject.SetActive(true);
        if (Instance.RolesModleList == null)
        {
            Instance.InitModle();
        }
        for (int i = 0; i < Instance.RolesModleList.Length; i++)
        {
            Instance.RolesModleList[i].gameObject.SetActive(i == roleId);
        }
    }

    /// <summary>
    /// Works the same as HideCar for roles; roleId must be 0 to 4.
    /// </summary>
    public static void HideRole(int roleId)
    {
        Instance.reviveForm.CarsAndRoles.gameObject.SetActive(false);
        if (Instance.RolesModleList != null)
        {
            Instance.RolesModleList[roleId].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs two chained fades on the white mask sprite. Alpha goes from 0 to 1 over showtime after
    /// showdelay, then actiona runs at full cover. Alpha then returns to 0 over hidetime after
    /// hidedelay, the sprite is deactivated, and actionb runs. The second tween starts only from
    /// the first one's completion handler, so the two callbacks never overlap.
    /// </summary>
    public static void ShowWhiteMask(float showtime,float showdelay, Action actiona, float hidetime, float hidedelay = 0f,Action actionb = null){
		Instance.WhiteMask.gameObject.SetActive (true);
		Instance.WhiteMask.alpha = 0;
		GoKitLite.instance.propertyTween(new FloatTweenPropertyLite(Instance.WhiteMask, "alpha", 1), showtime, showdelay, GoKitLiteEasing.Linear.EaseNone)
			.setCompletionHandler(a => {
			// Alpha is forced to exactly 1 before actiona runs, so the screen is fully covered
			// when it does.
			Instance.WhiteMask.alpha = 1;
			if(actiona != null){
				actiona();
			}
			GoKitLite.instance.propertyTween(new FloatTweenPropertyLite(Instance.WhiteMask, "alpha", 0), hidetime, hidedelay, GoKitLiteEasing.Linear.EaseNone)
				.setCompletionHandler(b => {
					Instance.WhiteMask.gameObject.SetActive(false);
					if(actionb != null){
						actionb();
					}
				});
		});
	}

	/// <summary>
	/// The screen is covered and the data saved before this mediator is removed from the facade and
	/// the loading form starts. The scene name and form id reach the loader only through static
	/// fields of UILoadingForm, which are set before StartLoad.
	/// </summary>
	private void LoadScene(string scenename, int loadformid = Notifications.SHOW_MAIN_FORM){
		ShowBlackMask ();
		PlayerData.SavaData ();
		Facade.Instance.RemoveMediator (MediatorName);
		UILoadingForm.LoadSceneName = scenename;
		UILoadingForm.LoadFormId = loadformid;
		PopUpUIRoot.gameObject.SetActive (false);
		GameUIRoot.gameObject.SetActive (false);
		loadingForm.Show ();
		loadingForm.StartLoad ();
		TipsManager.StopShowTips ();
	}

	/// <summary>
	/// Reuses the white mask sprite as a cover; the three-argument Color constructor sets alpha to
	/// 1, so the sprite turns opaque and near-black.
	/// </summary>
	private void ShowBlackMask(){
		Instance.WhiteMask.gameObject.SetActive (true);
		Instance.WhiteMask.color = new Color (0.01f, 0, 0);
	}

	/// <summary>
	/// Applies the goods for a billing id and tells the topmost matching form. Then, for every id,
	/// including ids with no case, it calls MainUIMediator.CheckBilling and saves.
	/// </summary>
	private void PaymentSuccess(int billing){
		switch (billing) {
		// Id 0 grants 220000 coins; the buy-coins form is told only when it is the topmost popup.
		case 0:
			PlayerData.UpdateCoins (PlayerData.Coins + 220000);
			TipsManager.AddTip(TipsManager.TipType.TipCoins, 220000);
			if(!isCurrentTransform(starRewardForm.trans) && isCurrentTransform(buyCoinsForm.trans)){
				buyCoinsForm.BuyCoinsSuccess();
			}
			break;

		// Id 1 grants 10000 coins and 3 of each endless item; the gift form is told whenever it is
		// active, whatever its place in the list.
		case 1: 
			PlayerData.UpdateCoins (PlayerData.Coins + 10000);
			PlayerData.UpdateEndlessRadars (PlayerData.EndlessRadars + 3);
			PlayerData.UpdateEndlessStartSprints (PlayerData.EndlessStartSprints + 3);
			PlayerData.UpdateEndlessComboLastTimes (PlayerData.EndlessComboLastTimes + 3);
			PlayerData.UpdateEndlessScoreAddition (PlayerData.EndlessScoreAddition + 3);
			TipsManager.AddTip(TipsManager.TipType.TipCoins, 10000);
			TipsManager.AddTip(TipsManager.TipType.TipEndlessComboLastTime, 3);
			TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, 3);
			TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, 3);
			TipsManager.AddTip(TipsManager.TipType.TipEndlessScoreAddition, 3);
			if(giftForm.gameObject.activeInHierarchy){
				giftForm.DoBillingSuccess();
			}
			break;

		// Id 2 unlocks roles 1 to 3 and adds a tip only for each role that was still locked; for
		// example, with role 2 already owned, only roles 1 and 3 get tips.
		case 2: 
			int count = 0;
			for(int i=1; i< 4;i++){
				if(PlayerData.IsRoleLocked(i)){
					PlayerData.UnlockRole (i);
					TipsManager.AddTip(TipsManager.TipType.TipRoles, i);
					count++;
				}
			}
			if(isCurrentTransform(reviveForm.trans)){
				reviveForm.DoBillingSuccess();
			}else if(isCurrentTransform(rolesGiftForm.trans)){
				rolesGiftForm.DoBillingSuccess();
			}
			break;

		// Id 3 unlocks role 4 and car 7, which is also the condition under which OnRegister
		// destroys the astronaut/UFO form in later scenes.
		case 3: 
			PlayerData.UnlockRole (4);
			PlayerData.UnlockCar (7);
			TipsManager.AddTip(TipsManager.TipType.TipRoles, 4);
			TipsManager.AddTip(TipsManager.TipType.TipCars, 7);
			if(astronautAndUFOForm.gameObject.activeInHierarchy){
				astronautAndUFOForm.DoBillingSuccess();
			}
			if(isCurrentTransform(reviveForm.trans)){
				reviveForm.DoBillingSuccess();
			}else if(isCurrentTransform(astronautAndUFOForm.trans)){
				astronautAndUFOForm.DoBillingSuccess();
			}else if(isCurrentTransform(recommendForm.trans)){
				recommendForm.DoBillingSuccess();
			}
			break;

		// Id 4 sets VIP, unlocks car 4, and grants 100000 coins plus 5 radars and 5 start sprints.
		case 4:
			PlayerData.UpdateIsVip (true);
			PlayerData.UnlockCar (4);
			PlayerData.UpdateCoins (PlayerData.Coins + 100000);
			PlayerData.UpdateEndlessRadars (PlayerData.EndlessRadars + 5);
			PlayerData.UpdateEndlessStartSprints (PlayerData.EndlessStartSprints + 5);
			TipsManager.AddTip(TipsManager.TipType.TipCars, 4);
			TipsManager.AddTip(TipsManager.TipType.TipCoins, 100000);
			TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, 5);
			TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, 5);
			if(isCurrentTransform(reviveForm.trans)){
				reviveForm.DoBillingSuccess();
			}else if(isCurrentTransform(vipForm.trans)){
				vipForm.DoBillingSuccess();
			}else if(isCurrentTransform(recommendForm.trans)){
				recommendForm.DoBillingSuccess();
			}
			break;

		// Ids 5 to 9 map to cars 1, 2, 3, 5 and 6, ids 10 to 12 map to roles 1 to 3, and id 13
		// calls the upgrade form's UpgradeMax.
		case 5:
			UnlockCar(1);
			break;

		case 6:
			UnlockCar(2);
			break;

		case 7:
			UnlockCar(3);
			break;

		case 8:
			UnlockCar(5);
			break;

		case 9:
			UnlockCar(6);
			break;

		case 10:
			UnlockRole(1);
			break;

		case 11:
			UnlockRole(2);
			break;

		case 12:
			UnlockRole(3);
			break;	

		case 13:
			upgradeCarForm.UpgradeMax();
			break;

		}
        MainUIMediator.CheckBilling(billing);
		PlayerData.SavaData ();
	}

	/// <summary>
	/// Makes the bought car the chosen car before unlocking it, then tells the revive or recommend
	/// form, whichever is topmost; if another form is on top, neither is told.
	/// </summary>
	private void UnlockCar(int carid){
		Player.ChoseCarId = carid;
		PlayerData.UnlockCar (Player.ChoseCarId);
		TipsManager.AddTip(TipsManager.TipType.TipCars, Player.ChoseCarId);
		if(isCurrentTransform(reviveForm.trans)){
			reviveForm.DoBillingSuccess();
		}else if(isCurrentTransform(recommendForm.trans)){
			recommendForm.DoBillingSuccess();
		}
	}

	/// <summary>
	/// Follows the same pattern as UnlockCar for roles, changing the chosen role.
	/// </summary>
	private void UnlockRole(int roleid){
		Player.ChoseRoleId = roleid;
		PlayerData.UnlockRole (Player.ChoseRoleId);
		TipsManager.AddTip(TipsManager.TipType.TipRoles, Player.ChoseRoleId);
		if(isCurrentTransform(reviveForm.trans)){
			reviveForm.DoBillingSuccess();
		}else if(isCurrentTransform(recommendForm.trans)){
			recommendForm.DoBillingSuccess();
		}
	}


	/// <summary>
	/// Reports a failed billing id to the topmost form that offered it. Id 1 goes to the gift form
	/// unconditionally, and id 13 or an unlisted id produces no UI response.
	/// </summary>
	private void PaymentFailed(int billing){
		switch (billing) {
		case 0:
			if(isCurrentTransform(starRewardForm.trans)){
				return;
			}
			break;
		case 1: 
			giftForm.DoBillingFailed();
			break;
		case 2: 
			if(isCurrentTransform(reviveForm.trans)){
				reviveForm.DoBillingFailed();
			}else if(isCurrentTransform(rolesGiftForm.trans)){
				rolesGiftForm.DoBillingFailed();
			}
			break;
		case 3: 
			if(isCurrentTransform(reviveForm.trans)){
				reviveForm.DoBillingFailed();
			}else if(isCurrentTransform(astronautAndUFOForm.trans)){
				astronautAndUFOForm.DoBillingFailed();
			}
			break;
		case 4:
			if(isCurrentTransform(reviveForm.trans)){
				reviveForm.DoBillingFailed();
			}else if(isCurrentTransform(vipForm.trans)){
				vipForm.DoBillingFailed();
			}
			break;
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
		case 12:
			if(isCurrentTransform(reviveForm.trans)){
				reviveForm.DoBillingFailed();
			}else if(isCurrentTransform(recommendForm.trans)){
				recommendForm.DoBillingFailed();
			}
			break;
		}
	}

	//-----------------------------------popwindow 邏輯
	private static List<Transform> PopupUIList = new List<Transform>();
	/// <summary>
	/// Compares the argument with the last list entry; an empty list or a null argument gives
	/// false.
	/// </summary>
	public static bool isCurrentTransform(Transform trans){
		if(PopupUIList.Count == 0 || trans == null){
			return false;
		}
		return PopupUIList[PopupUIList.Count-1].Equals(trans);
	}

	/// <summary>
	/// True while a popup is up over the race form, which is never in the list itself.
	/// </summary>
	public static bool hasPopupUI(){
		return PopupUIList.Count > 0;
	}

	/// <summary>
	/// Removes the first matching entry, or nothing if trans is absent. If popups remain and the
	/// new topmost one is among the five this switch names, that form is shown again; others, such
	/// as pause or VIP, are not. This method does not hide trans itself.
	/// </summary>
	public static void ClosePopupUI(Transform trans){
		PopupUIList.Remove(trans);
		if(PopupUIList.Count > 0){
			switch(PopupUIList[PopupUIList.Count-1].name){
			case "UIReviveForm":
				Instance.reviveForm.Show();
				break;
			case "UIFailedForm":
				Instance.failedForm.Show();
				break;
			case "UIVictoryForm":
				Instance.victoryForm.Show();
				break;
			case "UIUpgradeCarForm":
				Instance.upgradeCarForm.Show();
				break;
			case "UIEndlessCompleteForm":
				Instance.endlessCompleteForm.Show();
				break;
			}
		}
	}
}
