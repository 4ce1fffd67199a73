using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using NorvaDex.Patterns;
using NorvaDex.Interfaces;
using Prime31.GoKitLite;

/// <summary>
/// Mediator for the lobby ("UI" scene): the title, garage and map screens and their popups. As in
/// GameUIMediator, the forms opened are kept in a static list used as a stack; a full screen clears
/// it and stands at its bottom, so its clicks pass isCurrentTransform.
/// </summary>
public class MainUIMediator : Mediator {

	public static MainUIMediator Instance = null;
	private Transform PopUpUIRoot;
	private Transform MainUIRoot;
	private UIMainForm mainForm;
	private UISelectCarForm selectCarForm;
	private UIBigMapForm bigMapForm;
	private UIDailyRewardForm dailyRewardForm;
	private UIDailyMissionForm dailyMissionForm;
	private UIGiftCenterForm giftCenterForm;
	private UILotteryForm lotteryForm;
	private UIShopForm shopForm;
	private UITimeRewardForm timeRewardForm;
	private UIBuyCoinsForm buyCoinsForm;
	private UIBuyPowerForm buyPowerForm;
	private UIVipForm vipForm;
	private UIUpgradeCarForm upgradeCarForm;
	private UIReadyForm readyForm;
	private UIEndlessReadyForm endlessReadyForm;
	private UIEndlessMatchForm endlessMatchForm;
	private UIRankForm rankForm;
	private UIGiftForm giftForm;
	private UIRolesGiftForm rolesGiftForm;
	private UIAstronautAndUFOForm astronautAndUFOForm;
	private UIRecommendForm recommendForm;
	private UILoadingForm loadingForm;
	private UISprite WhiteMask;

	public Transform[] CarsModleList;
	public Transform[] RolesModleList;
	public Transform[] PetsModleList;

	/// <summary>
	/// Prices of the billing ids in yuan, as the unlock labels show them (UISelectCarForm,
	/// UIRecommendForm). Ids whose price the game never shows add nothing.
	/// </summary>
	private static readonly float[] BILLING_PRICE = { 0, 0, 0, 25, 25, 8, 8, 12, 15, 15, 10, 12, 20, 0, 0 };

	public override void OnRegister(){
		// Set first: PlayerData.Init calls InitCloud on this instance, and the forms hidden below
		// call the static helpers.
		Instance = this;
		PlayerData.Init();
		AudioPlayer.instance.updateSoundState(PlayerData.IsSoundOn);
		AudioPlayer.instance.updateMusicState(PlayerData.IsMusicOn);

		PopupUIList.Clear();

		loadingForm = GameObject.Find("/LoadingRoot/LoadingCam/UILoadingForm").GetComponent<UILoadingForm>();
		loadingForm.Hide();

		PopUpUIRoot = GameObject.Find("/PopupUI/Anchor").transform;
		PopUpUIRoot.Find("TipsManager").gameObject.SetActive(true);

		dailyRewardForm = PopUpUIRoot.Find("UIDailyRewardForm").GetComponent<UIDailyRewardForm>();
		dailyMissionForm = PopUpUIRoot.Find("UIDailyMissionForm").GetComponent<UIDailyMissionForm>();
		giftCenterForm = PopUpUIRoot.Find("UIGiftCenterForm").GetComponent<UIGiftCenterForm>();
		lotteryForm = PopUpUIRoot.Find("UILotteryForm").GetComponent<UILotteryForm>();
		shopForm = PopUpUIRoot.Find("UIShopForm").GetComponent<UIShopForm>();
		timeRewardForm = PopUpUIRoot.Find("UITimeRewardForm").GetComponent<UITimeRewardForm>();
		buyCoinsForm = PopUpUIRoot.Find("UIBuyCoinsForm").GetComponent<UIBuyCoinsForm>();
		buyPowerForm = PopUpUIRoot.Find("UIBuyPowerForm").GetComponent<UIBuyPowerForm>();
		vipForm = PopUpUIRoot.Find("UIVipForm").GetComponent<UIVipForm>();
		upgradeCarForm = PopUpUIRoot.Find("UIUpgradeCarForm").GetComponent<UIUpgradeCarForm>();
		readyForm = PopUpUIRoot.Find("UIReadyForm").GetComponent<UIReadyForm>();
		endlessReadyForm = PopUpUIRoot.Find("UIEndlessReadyForm").GetComponent<UIEndlessReadyForm>();
		endlessMatchForm = PopUpUIRoot.Find("UIEndlessMatchForm").GetComponent<UIEndlessMatchForm>();
		rankForm = PopUpUIRoot.Find("UIRankForm").GetComponent<UIRankForm>();
		giftForm = PopUpUIRoot.Find("UIGiftForm").GetComponent<UIGiftForm>();
		rolesGiftForm = PopUpUIRoot.Find("UIRolesGiftForm").GetComponent<UIRolesGiftForm>();
		astronautAndUFOForm = PopUpUIRoot.Find("UIAstronautAndUFOForm").GetComponent<UIAstronautAndUFOForm>();
		recommendForm = PopUpUIRoot.Find("UIRecommendForm").GetComponent<UIRecommendForm>();

		MainUIRoot = GameObject.Find("/MainUI/Anchor").transform;
		mainForm = MainUIRoot.Find("UIMainForm").GetComponent<UIMainForm>();
		selectCarForm = MainUIRoot.Find("UISelectCarForm").GetComponent<UISelectCarForm>();
		bigMapForm = MainUIRoot.Find("UIBigMapForm").GetComponent<UIBigMapForm>();
		WhiteMask = MainUIRoot.Find("WhiteMask").GetComponent<UISprite>();

		// The models come first: hiding the garage hides its models. The garage is hidden last,
		// since the VIP form's Hide shows the chosen car again.
		InitModle();
		dailyRewardForm.Hide();
		dailyMissionForm.Hide();
		giftCenterForm.Hide();
		lotteryForm.Hide();
		shopForm.Hide();
		timeRewardForm.Hide();
		buyCoinsForm.Hide();
		buyPowerForm.Hide();
		vipForm.Hide();
		upgradeCarForm.Hide();
		readyForm.Hide();
		endlessReadyForm.Hide();
		endlessMatchForm.Hide();
		rankForm.Hide();
		giftForm.Hide();
		rolesGiftForm.Hide();
		astronautAndUFOForm.Hide();
		recommendForm.Hide();
		mainForm.Hide();
		bigMapForm.Hide();
		selectCarForm.Hide();

		// The form to open is the one the scene was loaded for (7 from the splash; 20, 21 or 50
		// back from a race).
		switch(UILoadingForm.LoadFormId){
		case Notifications.LOADING_TO_SELECTCAR:
			selectCarForm.IsLoadFromGame = true;
			ShowScreen(selectCarForm);
			break;
		case Notifications.LOADING_TO_BIG_MAP:
			ShowScreen(bigMapForm);
			break;
		default:
			ShowScreen(mainForm);
			break;
		}
	}

	/// <summary>
	/// Takes the lobby models from the garage's platform: "Man0".."Man4", "PlayerCar0".."PlayerCar7"
	/// and "Pet0".."Pet5", indexed by id.
	/// </summary>
	private void InitModle(){
		selectCarForm.CarsAndRoles.gameObject.SetActive(false);
		RolesModleList = FindModles("Platform/Roles", "Man", 5);
		CarsModleList = FindModles("Platform/Cars", "PlayerCar", 8);
		PetsModleList = FindModles("Platform/Pets", "Pet", 6);
	}

	private Transform[] FindModles(string folder, string prefix, int amount){
		Transform parent = selectCarForm.CarsAndRoles.Find(folder);
		Transform[] modles = new Transform[amount];
		for (int i = 0; i < amount; i++)
		{
			modles[i] = parent.Find(prefix + i);
			modles[i].gameObject.SetActive(false);
		}
		return modles;
	}

	public override IList<int> ListNotificationInterests ()
	{
		return new List<int> {
			Notifications.SHOW_BIGMAP_FORM,
			Notifications.SHOW_MAIN_FORM,
			Notifications.SHOW_SELECTCAR_FORM,
			Notifications.SHOW_DAILYREWARD_FORM,
			Notifications.SHOW_DAILY_MISSION_FORM,
			Notifications.SHOW_GIFT_CENTER_FORM,
			Notifications.SHOW_LOTTERY_FORM,
			Notifications.SHOW_SHOP_FORM,
			Notifications.SHOW_TIME_REWARD_FORM,
			Notifications.SHOW_BUY_COINS_FORM,
			Notifications.SHOW_BUY_POWER_FORM,
			Notifications.SHOW_VIP_FORM,
			Notifications.SHOW_UPGRADE_CAR_FORM,
			Notifications.SHOW_READY_FORM,
			Notifications.SHOW_ENDLESS_READY_FORM,
			Notifications.SHOW_GIFT_FORM,
			Notifications.SHOW_ROLES_GIFT_FORM,
			Notifications.SHOW_ASTRONAUT_AND_UFO_FORM,
			Notifications.SHOW_RECOMMEND_FORM,
			Notifications.SHOW_RANK_FORM,
			Notifications.LOADING_TO_GAME,
			Notifications.CLOSE_VIP_FORM,
			Notifications.CLOSE_UPGRADE_CAR_FORM,
			(int)NotificationEnum.BILLING_BUY_COINS,
			(int)NotificationEnum.BILLING_FAILED
		};
	}

	public override void HandleNotification (INotification notification)
	{
		switch(notification.Name){
		case Notifications.SHOW_BIGMAP_FORM:
			ShowScreen(bigMapForm);
			break;
		case Notifications.SHOW_MAIN_FORM:
			ShowScreen(mainForm);
			break;
		case Notifications.SHOW_SELECTCAR_FORM:
			ShowScreen(selectCarForm);
			break;
		case Notifications.SHOW_DAILYREWARD_FORM:
			ShowPopup(dailyRewardForm);
			break;
		case Notifications.SHOW_DAILY_MISSION_FORM:
			ShowPopup(dailyMissionForm);
			break;
		case Notifications.SHOW_GIFT_CENTER_FORM:
			ShowPopup(giftCenterForm);
			break;
		case Notifications.SHOW_LOTTERY_FORM:
			ShowPopup(lotteryForm);
			break;
		case Notifications.SHOW_SHOP_FORM:
			ShowPopup(shopForm);
			break;
		case Notifications.SHOW_TIME_REWARD_FORM:
			ShowPopup(timeRewardForm);
			break;
		case Notifications.SHOW_BUY_COINS_FORM:
			ShowPopup(buyCoinsForm);
			break;
		case Notifications.SHOW_BUY_POWER_FORM:
			ShowPopup(buyPowerForm);
			break;
		case Notifications.SHOW_VIP_FORM:
			ShowPopup(vipForm);
			break;
		case Notifications.SHOW_UPGRADE_CAR_FORM:
			ShowPopup(upgradeCarForm);
			ShowCar(Player.ChoseCarId);
			break;
		case Notifications.SHOW_READY_FORM:
			ShowPopup(readyForm);
			break;
		case Notifications.SHOW_ENDLESS_READY_FORM:
			ShowPopup(endlessReadyForm);
			break;
		case Notifications.SHOW_GIFT_FORM:
			ShowPopup(giftForm);
			break;
		case Notifications.SHOW_ROLES_GIFT_FORM:
			ShowPopup(rolesGiftForm);
			break;
		case Notifications.SHOW_ASTRONAUT_AND_UFO_FORM:
			ShowPopup(astronautAndUFOForm);
			break;
		case Notifications.SHOW_RECOMMEND_FORM:
			ShowPopup(recommendForm);
			break;

		case Notifications.SHOW_RANK_FORM:
			// The handler removes itself when the leaderboard answers, either way.
			Action<bool, string> onResult = null;
			onResult = (success, json) =>
			{
				FacadeListener.OnIvyGetLeaderBoardsEvent -= onResult;
				if(success){
					rankForm.setRankInfo(json);
					ShowPopup(rankForm);
				}
				else
				{
					TipsManager.AddTip(GameConfig.CONNECT_SERVER_FAILED_STR[1]);
				}
			};
			FacadeListener.OnIvyGetLeaderBoardsEvent += onResult;
			IvyFacade.Instance.RequestIvyLeaderBoardsData("DT_Rank", 0, 20);
			break;

		case Notifications.LOADING_TO_GAME:
			// The level or endless run the forms chose (Game.gameMode, Player.ChoseLevelId) is read
			// before the race scene loads.
			Game.readData();
			LoadScene("Game", Notifications.LOADING_TO_GAME);
			break;

		case Notifications.CLOSE_VIP_FORM:
			ClosePopupUI(vipForm.trans);
			break;
		case Notifications.CLOSE_UPGRADE_CAR_FORM:
			ClosePopupUI(upgradeCarForm.trans);
			break;

		case (int)NotificationEnum.BILLING_BUY_COINS:
			PaymentSuccess((int)notification.Body);
			break;
		case (int)NotificationEnum.BILLING_FAILED:
			PaymentFailed((int)notification.Body);
			break;
		}
	}

	/// <summary>
	/// A full screen replaces whatever the stack held.
	/// </summary>
	private void ShowScreen(BaseUI form){
		PopupUIList.Clear();
		ShowPopup(form);
	}

	private void ShowPopup(BaseUI form){
		form.Show();
		PopupUIList.Add(form.trans);
	}

	/// <summary>
	/// Hands the SDK's answers on: a billing result becomes the notification both mediators listen
	/// for, with the billing id as its body; server time, notice and mail go to the lobby.
	/// PlayerData.Init calls this once per run.
	/// </summary>
	public void InitCloud(){
		FacadeListener.OnIvyBillingEvent += (billing, paid) =>
			Facade.Instance.SendNotification((int)(paid ? NotificationEnum.BILLING_BUY_COINS : NotificationEnum.BILLING_FAILED), billing);
		FacadeListener.OnIvyMSecTimeEvent += (success, data) =>
		{
			if(InLobby()){
				if(success){
					Instance.dailyRewardForm.GetServerTimeSuccess(data);
				}else{
					Instance.dailyRewardForm.GetServerTimeFailed(data);
				}
			}
		};
		FacadeListener.OnIvyNoticeEvent += (success, notice) =>
		{
			if(InLobby()){
				Instance.mainForm.ShowNotice(success ? notice : "");
			}
		};
		// The mail answer is a JSON array of mails; each is kept on its own.
		FacadeListener.OnIvyMailEvent += (success, mails) =>
		{
			if(success){
				foreach(JsonData mail in JsonMapper.ToObject<List<JsonData>>(mails)){
					PlayerData.AddMailReward(mail.ToJson());
				}
			}
		};
	}

	private static bool InLobby(){
		return Instance != null && Facade.Instance.HasMediator(Instance.MediatorName);
	}

	/// <summary>
	/// Records what a paid purchase cost, which the endless score upload reports.
	/// </summary>
	public static void CheckBilling(int billingId){
		if(billingId >= 0 && billingId < BILLING_PRICE.Length){
			PlayerData.UpdateCostMoney(PlayerData.CostMoney + BILLING_PRICE[billingId]);
		}
	}

	/// <summary>
	/// Grants what GameUIMediator.PaymentSuccess grants for the same id, then tells the lobby form
	/// that asked.
	/// </summary>
	private void PaymentSuccess(int billing){
		switch (billing) {
		case 0:
			PlayerData.UpdateCoins (PlayerData.Coins + 220000);
			TipsManager.AddTip(TipsManager.TipType.TipCoins, 220000);
			if(isCurrentTransform(buyCoinsForm.trans)){
				buyCoinsForm.BuyCoinsSuccess();
			}
			break;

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

		case 2:
			for(int i=1; i< 4;i++){
				if(PlayerData.IsRoleLocked(i)){
					PlayerData.UnlockRole (i);
					TipsManager.AddTip(TipsManager.TipType.TipRoles, i);
				}
			}
			if(isCurrentTransform(rolesGiftForm.trans)){
				rolesGiftForm.DoBillingSuccess();
			}
			break;

		case 3:
			PlayerData.UnlockRole (4);
			PlayerData.UnlockCar (7);
			TipsManager.AddTip(TipsManager.TipType.TipRoles, 4);
			TipsManager.AddTip(TipsManager.TipType.TipCars, 7);
			if(isCurrentTransform(astronautAndUFOForm.trans)){
				astronautAndUFOForm.DoBillingSuccess();
			}else if(isCurrentTransform(recommendForm.trans)){
				recommendForm.DoBillingSuccess();
			}
			break;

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
			if(isCurrentTransform(vipForm.trans)){
				vipForm.DoBillingSuccess();
			}else if(isCurrentTransform(recommendForm.trans)){
				recommendForm.DoBillingSuccess();
			}
			break;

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

		case 14:
			lotteryForm.DoLotteryTen();
			break;
		}
		CheckBilling(billing);
		PlayerData.SavaData ();
	}

	private void UnlockCar(int carid){
		Player.ChoseCarId = carid;
		PlayerData.UnlockCar (Player.ChoseCarId);
		TipsManager.AddTip(TipsManager.TipType.TipCars, Player.ChoseCarId);
		if(isCurrentTransform(recommendForm.trans)){
			recommendForm.DoBillingSuccess();
		}else{
			selectCarForm.UnlockCarsSuccess();
		}
	}

	private void UnlockRole(int roleid){
		Player.ChoseRoleId = roleid;
		PlayerData.UnlockRole (Player.ChoseRoleId);
		TipsManager.AddTip(TipsManager.TipType.TipRoles, Player.ChoseRoleId);
		if(isCurrentTransform(recommendForm.trans)){
			recommendForm.DoBillingSuccess();
		}else{
			selectCarForm.UnlockRolesSuccess();
		}
	}

	/// <summary>
	/// Nothing is granted; the lobby form that asked is told.
	/// </summary>
	private void PaymentFailed(int billing){
		switch (billing) {
		case 1:
			giftForm.DoBillingFailed();
			break;
		case 2:
			rolesGiftForm.DoBillingFailed();
			break;
		case 3:
			if(isCurrentTransform(astronautAndUFOForm.trans)){
				astronautAndUFOForm.DoBillingFailed();
			}else if(isCurrentTransform(recommendForm.trans)){
				recommendForm.DoBillingFailed();
			}
			break;
		case 4:
			if(isCurrentTransform(vipForm.trans)){
				vipForm.DoBillingFailed();
			}else if(isCurrentTransform(recommendForm.trans)){
				recommendForm.DoBillingFailed();
			}
			break;
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
			if(isCurrentTransform(recommendForm.trans)){
				recommendForm.DoBillingFailed();
			}else{
				selectCarForm.UnlockCarsFailed();
			}
			break;
		case 10:
		case 11:
		case 12:
			if(isCurrentTransform(recommendForm.trans)){
				recommendForm.DoBillingFailed();
			}else{
				selectCarForm.UnlockRolesFailed();
			}
			break;
		}
	}

	/// <summary>
	/// Saves data and unregisters this mediator before the loading form starts, as GameUIMediator
	/// does, so no notification of the next scene reaches the lobby's forms.
	/// </summary>
	private void LoadScene(string scenename, int loadformid){
		PlayerData.SavaData ();
		Facade.Instance.RemoveMediator (MediatorName);
		UILoadingForm.LoadSceneName = scenename;
		UILoadingForm.LoadFormId = loadformid;
		PopUpUIRoot.gameObject.SetActive (false);
		MainUIRoot.gameObject.SetActive (false);
		loadingForm.Show ();
		loadingForm.StartLoad ();
		TipsManager.StopShowTips ();
	}

	/// <summary>
	/// Fades the lobby's white mask out on entering the lobby.
	/// </summary>
	public static void ShowWhiteMask(){
		Instance.WhiteMask.gameObject.SetActive (true);
		Instance.WhiteMask.alpha = 1;
		GoKitLite.instance.propertyTween(new FloatTweenPropertyLite(Instance.WhiteMask, "alpha", 0), 0.5f, 0f, GoKitLiteEasing.Linear.EaseNone)
			.setCompletionHandler(a => Instance.WhiteMask.gameObject.SetActive(false));
	}

	/// <summary>
	/// Shows only the car whose index equals carId; the garage shows and hides the platform itself.
	/// </summary>
	public static void ShowCar(int carId){
		ShowOnly(Instance.CarsModleList, carId);
	}

	public static void HideCar(int carId){
		Instance.CarsModleList[carId].gameObject.SetActive(false);
	}

	public static void ShowRole(int roleId){
		ShowOnly(Instance.RolesModleList, roleId);
	}

	public static void HideRole(int roleId){
		Instance.RolesModleList[roleId].gameObject.SetActive(false);
	}

	public static void ShowPet(int petId){
		ShowOnly(Instance.PetsModleList, petId);
	}

	public static void HidePet(int petId){
		Instance.PetsModleList[petId].gameObject.SetActive(false);
	}

	private static void ShowOnly(Transform[] modles, int id){
		for (int i = 0; i < modles.Length; i++)
		{
			modles[i].gameObject.SetActive(i == id);
		}
	}

	/// <summary>
	/// The top bars are on the map and the garage. Outside the lobby their forms are gone, so
	/// nothing is updated.
	/// </summary>
	public static void UpdateTopBar(){
		if(Instance == null) return;
		if(Instance.bigMapForm != null) Instance.bigMapForm.UpdateTopBar();
		if(Instance.selectCarForm != null) Instance.selectCarForm.UpdateTopBar();
	}

	public static void UpdateTimeBar(int seconds){
		if(Instance == null) return;
		if(Instance.bigMapForm != null) Instance.bigMapForm.UpdateTimeBar(seconds);
		if(Instance.selectCarForm != null) Instance.selectCarForm.UpdateTimeBar(seconds);
	}

	public static void SetTimeBarActive(bool isShow){
		if(Instance == null) return;
		if(Instance.bigMapForm != null) Instance.bigMapForm.SetTimeBarActive(isShow);
		if(Instance.selectCarForm != null) Instance.selectCarForm.SetTimeBarActive(isShow);
	}

	//-----------------------------------popwindow 邏輯
	private static List<Transform> PopupUIList = new List<Transform>();
	/// <summary>
	/// True only when trans is the last one pushed. An empty list or null gives false.
	/// </summary>
	public static bool isCurrentTransform(Transform trans){
		if(PopupUIList.Count == 0 || trans == null){
			return false;
		}
		return PopupUIList[PopupUIList.Count-1].Equals(trans);
	}

	/// <summary>
	/// Removes the first match. A form left in front that hid itself to open the closed one is
	/// shown again.
	/// </summary>
	public static void ClosePopupUI(Transform trans){
		PopupUIList.Remove(trans);
		if(PopupUIList.Count > 0){
			BaseUI form = PopupUIList[PopupUIList.Count-1].GetComponent<BaseUI>();
			if(!form.gameObject.activeSelf){
				form.Show();
			}
		}
	}
}
