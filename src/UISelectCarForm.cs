/*
 * Runs a Unity popup where the player picks a car and a role in a 3D scene, switching between an
 * overview, a car view and a role view by tweening a camera and turning widgets on and off. Show
 * looks up and caches the child widgets on its first call. Init then picks a starting mode and a
 * recommended item, and UpdateMode lays out every widget for CurrentSelectMode. Clicks, swipes and
 * taps on the 3D models change the mode or cycle Player.ChoseCarId and Player.ChoseRoleId, then
 * call UpdateMode again; IsDelay blocks input until the camera tween finishes. Start either leaves
 * through GoToMap or, when the car or role is locked, sets PrepareToMap and opens a purchase form,
 * and the unlock callbacks call CheckCar or CheckRole to unlock the other item or go on to the
 * map. Hide restores the last owned car and role from PlayerData, and HideAnimationeEnd sends the
 * notification held in FormId.
 */
using System.Collections.Generic;
using NorvaDex.Interfaces;
using NorvaDex.Patterns;
using Prime31.GoKitLite;
using UnityEngine;

public class UISelectCarForm : BasePopupUI {
	/// <summary>
	/// Set in Start so other code can reach the live form through the class.
	/// </summary>
	public static UISelectCarForm Instance;	
	/// <summary>
	/// Read by Init for the Activity dot and by the Activity click; nothing in this class assigns
	/// it.
	/// </summary>
	public static bool HasActive;
	/// <summary>
	/// None is the overview with the Common panel and side buttons. ModeCars and ModeRoles each
	/// show the arrows, Start and an info panel.
	/// </summary>
	public enum SelectMode {
		ModeCars,
		ModeRoles,
		None,
	}
	
	public Transform CARCamera;
	public Transform CarsAndRoles;
	public Transform House;
	/// <summary>
	/// Tween lengths in seconds for moving the camera to its Common, ChoseCars and ChoseRoles
	/// anchor children.
	/// </summary>
	public float CommonTime = 0.5f;
	public float ChoseCarsTime = 0.5f;
	public float ChoseRolesTime = 0.5f;

	/// <summary>
	/// When true, Init opens in car mode with a recommended locked car; Start resets it to false.
	/// </summary>
	[HideInInspector] public bool IsLoadFromGame;
	/// <summary>
	/// Set by DoBilling when Start is pressed while something is locked. CheckCar and CheckRole
	/// read it after an unlock attempt to decide whether to continue. Init and GoToMap clear it.
	/// </summary>
	[HideInInspector] public bool PrepareToMap;
	[HideInInspector] public SelectMode CurrentSelectMode = SelectMode.ModeRoles;
	/// <summary>
	/// Coin icon position relative to this form, found by adding the local positions of TopBar,
	/// CoinBar and Coin.
	/// </summary>
	[HideInInspector] public Vector3 CoinsPos;
	
	private Camera _CARCamera;
	private UITopBar TopBar;
	private UILabel UnlockCostLabel;
	private Transform Unlock;
	private Transform UpgradeCar;
	
	/// <summary>
	/// ActiveInput and CurrentPos track one drag: its start point, and whether it may still trigger
	/// a flip.
	/// </summary>
	private bool ActiveInput;
	private Vector3 CurrentPos;	
	private Transform CarsInfo;
	private UILabel CarName;
	private UISprite CarQuality;
	private UILabel CarSkill;
	private UISlider SprintTimeSlider;
	private UISlider SpeedSlider;
	private UISlider GasSlider;
	private Transform LeftArrow;
	private Transform RightArrow;
	private Transform Common;
	
	private Transform RolesInfo;
	private Transform ChoseRole;
	private UILabel RoleName;
	private UILabel RoleDescribe;
	private UILabel RoleAbility;
	/// <summary>
	/// Notification id that HideAnimationeEnd sends after the form is hidden.
	/// </summary>
	private int FormId;
	private Transform ChoseCars;
	private Transform ChoseRoles;
	private Transform StartBtn;
	private Transform PetsInfo;
	private GameObject ShopDot;
	private GameObject LotteryDot;
	private GameObject LotteryButt;
	private GameObject ActivityButt;
	private GameObject ShopButt;
	private GameObject SignButt;
	private GameObject GiftButt;
	private GameObject RolesGiftButt;
	private Transform ActivenessButt;
	private GameObject ActivenessButtDot;
	private Transform GiftCenterButt;
	private GameObject GiftCenterButtDot;	
	private Transform DailyActivenessDot;
	/// <summary>
	/// Five life icons for the chosen car; UpdateCarsInfo shows one per point of the car's Life.
	/// </summary>
	private Transform[] LifeList;
	
	/// <summary>
	/// Reused by the raycast in Update.
	/// </summary>
	private RaycastHit hit = new RaycastHit();
	
	void Start() {
		Instance = this;
		IsLoadFromGame = false;
	}

	/// <summary>
	/// Turns on the 3D car, role and house objects before laying out the UI, so the models and the
	/// camera are live when Init places them.
	/// </summary>
	public override void Show() {
		base.Show();
		CarsAndRoles.gameObject.SetActive(true);
		CARCamera.gameObject.SetActive(true);
		House.gameObject.SetActive(true);
		// A null trans means the lookups have not run yet; they run once, and later shows reuse
		// the cached references.
		if (trans == null) {
			trans = transform;
			_CARCamera = CARCamera.GetComponent<Camera>();
			// Puts the camera on the Init anchor so the first UpdateMode tween starts from a known
			// pose.
			CARCamera.localPosition = CARCamera.Find("Init").localPosition;
			CARCamera.localEulerAngles = CARCamera.Find("Init").localEulerAngles;
			TopBar = trans.Find("TopBar").GetComponent<UITopBar>();
			CoinsPos =  TopBar.transform.localPosition + TopBar.transform.Find("CoinBar").localPosition + TopBar.transform.Find("CoinBar/Coin").localPosition;
			Unlock = trans.Find("Unlock");
			UnlockCostLabel = Unlock.Find("Label").GetComponent<UILabel>();
			Common = trans.Find("Common");
			PetsInfo = Common.Find("PetsInfo");
			LeftArrow = trans.Find("LeftArrow");
			RightArrow = trans.Find("RightArrow");
			UpgradeCar = trans.Find("UpgradeCar");
			CarsInfo = trans.Find("CarsInfo");
			CarName = CarsInfo.Find("CarName").GetComponent<UILabel>();
			CarQuality = CarsInfo.Find("CarQuality").GetComponent<UISprite>();
			CarSkill = CarsInfo.Find("CarSkill").GetComponent<UILabel>();
			SprintTimeSlider = CarsInfo.Find("SprintTime/Slider").GetComponent<UISlider>();
			SpeedSlider = CarsInfo.Find("Speed/Slider").GetComponent<UISlider>();
			GasSlider = CarsInfo.Find("Gas/Slider").GetComponent<UISlider>();
			RolesInfo = trans.Find("RolesInfo");
			ChoseRole = trans.Find("ChoseRole");
			RoleName = RolesInfo.Find("Name").GetComponent<UILabel>();
			RoleDescribe = RolesInfo.Find("Describe").GetComponent<UILabel>();
			RoleAbility = RolesInfo.Find("Ability").GetComponent<UILabel>();
			ChoseCars = trans.Find("ChoseCars");
			ChoseRoles = trans.Find("ChoseRoles");
			StartBtn = trans.Find("Start");
			ShopDot = trans.Find("Shop/Dot").gameObject;
			LotteryButt = trans.Find("Lottery").gameObject;
			LotteryDot = trans.Find("Lottery/Dot").gameObject;
			ShopButt = trans.Find("Shop").gameObject;
			ActivityButt = trans.Find("Activity").gameObject;
			SignButt = trans.Find("Sign").gameObject;		
			GiftButt = trans.Find("Gift").gameObject;
			ActivenessButt = trans.Find("DailyActiveness");
			ActivenessButtDot = ActivityButt.transform.Find("Dot").gameObject;
			DailyActivenessDot = ActivenessButt.Find("Dot");
			GiftCenterButt = trans.Find("GiftCenter");
			// The dot is nested one level deeper, under GiftCenter/GiftCenter.
			GiftCenterButtDot = GiftCenterButt.Find("GiftCenter/Dot").gameObject;
			// Fixed at five icons; UpdateCarsInfo loops over exactly these five.
			LifeList = new Transform[5];
			for(int i = 0; i < 5; i++)
			{
				LifeList[i] = CarsInfo.Find("Life/Life" + (i + 1));
			}			
			RolesGiftButt = trans.Find("RolesGift").gameObject;
			AddAnimatorControlerList(trans);
		}
		// Runs after the cache block, so TopBar and GiftButt are set by the time UpdateTopBar uses
		// them.
		UpdateTopBar();
		Init();
		PlayShowAnimation();
		AudioPlayer.instance.playMusic("选择人物");
	}

	/// <summary>
	/// After a 1 s delay it takes one of three branches. If CheckGuide(11) and CheckGuide(10) are
	/// true and level 1 is unlocked, it jumps to role mode. Otherwise, if CheckGuide(40) is true
	/// and level 3 is unlocked, it shows guide 40. Otherwise, if level 1 is unlocked, it checks the
	/// daily reward.
	/// </summary>
	public override void ShowAnimationEnd() {
		base.ShowAnimationEnd();
		StartCoroutine(DelayTime.DelayToDo(() => {
			if (GuideManager.Instance.CheckGuide(11) && !PlayerData.IsLevelLocked(1) && GuideManager.Instance.CheckGuide(10)) {
				CurrentSelectMode = SelectMode.ModeRoles;
				ShowRolesInfo(0.5f);
				UpdateMode();
			} else if (GuideManager.Instance.CheckGuide(40) && !PlayerData.IsLevelLocked(3)) {
				GuideManager.Instance.ShowGuide(40, this);
			} else  if (!PlayerData.IsLevelLocked(1)) {
				CheckDayliReward();
			}
		}, 1.0f));
	}
	
	/// <summary>
	/// Opens the daily reward form only when UIDailyRewardForm reports that a reward can be taken.
	/// </summary>
	private void CheckDayliReward() {
		if (UIDailyRewardForm.CanGetDailyReward()) {
			Facade.Instance.SendNotification(NotifyEvent.SHOW_DAILY_REWARD_FORM);
		}
	}
	
	/// <summary>
	/// Collects every locked car id from 0 to CarsAmount - 1 and picks one. Random.Range with ints
	/// excludes its upper bound, so for locked ids {2, 5} the index is 0 or 1. When no car is
	/// locked, ChoseCarId stays as it was.
	/// </summary>
	private void RecommendCar() {
		List<int> lockedCars = new List<int>();
		for (int i = 0; i < DTCarsData.Instance.CarsAmount; i++) {
			if (PlayerData.IsCarLocked(i)) {
				lockedCars.Add(i);
			}
		}
		if (lockedCars.Count > 0) {
			Player.ChoseCarId = lockedCars[Random.Range(0, lockedCars.Count)];
		}
	}
	
	/// <summary>
	/// Same as RecommendCar for roles, over the fixed ids 0 to 4 that ChangeRoles wraps around.
	/// </summary>
	private void RecommendRole() {
		List<int> lockedRoles = new List<int>();
		for (int i = 0; i < 5; i++) {
			if (PlayerData.IsRoleLocked(i)) {
				lockedRoles.Add(i);
			}
		}
		if (lockedRoles.Count > 0) {
			Player.ChoseRoleId = lockedRoles[Random.Range(0, lockedRoles.Count)];
		}
	}
	
	/// <summary>
	/// The recommendation runs only when no guide is active and CheckGuide(41) is false. Coming
	/// back from a game opens car mode; otherwise the form opens on the overview with a locked role
	/// preselected.
	/// </summary>
	private void Init() {
		if ((!PlayerData.IsGuiding) && (!GuideManager.Instance.CheckGuide(41))) {
			if (IsLoadFromGame) {
				RecommendCar();
				CurrentSelectMode = SelectMode.ModeCars;
			} else {
				RecommendRole();
				CurrentSelectMode = SelectMode.None;
			}
		}
		PrepareToMap = false;
		// Snaps the camera back to the Init anchor on every show, so UpdateMode always tweens from
		// the same pose.
		CARCamera.localEulerAngles = CARCamera.Find("Init").localEulerAngles;
		CARCamera.localPosition = CARCamera.Find("Init").localPosition;
		MainUIMediator.ShowCar(Player.ChoseCarId);
		MainUIMediator.ShowRole(Player.ChoseRoleId);
		// The pet and its info panel stay hidden while CheckGuide(41) is true.
		if (!GuideManager.Instance.CheckGuide(41)) {
			MainUIMediator.ShowPet(Player.ChosePetId);
			PetsInfo.gameObject.SetActive(true);
		} else {
			PetsInfo.gameObject.SetActive(false);
		}
		// The time bar shows only when power is not infinite and is below GameConfig.MAX_POWER.
		SetTimeBarActive((!PlayerData.IsInfinitePower) && (PlayerData.Power < GameConfig.MAX_POWER));
		// Passes the VIP or normal interval minus PowerRemaindertSecends; for example, an interval
		// of 300 and a stored 120 pass 180.
		UpdateTimeBar((PlayerData.IsVip ? GameConfig.POWER_INTERVAL_TIME_VIP : GameConfig.POWER_INTERVAL_TIME) - PlayerData.PowerRemaindertSecends);
		UpdateMode();
		UpdateCarsInfo();
		// DateTime ticks are 100 ns, so dividing by 10,000,000 gives seconds, and 21600 s is six
		// hours. The free lottery flag turns on once the tick difference from LotteryFreeTime,
		// plus 9527, reaches six hours.
		if ((System.DateTime.Now.Ticks - PlayerData.LotteryFreeTime + 9527L) / 10000000L >= 21600L) 
			UILotteryForm.IsFreeLottery = true; 
		else 
			UILotteryForm.IsFreeLottery = false;
		// The roles gift button shows while any of roles 1, 2 or 3 is still locked.
		RolesGiftButt.SetActive(PlayerData.IsRoleLocked(1) || PlayerData.IsRoleLocked(2) || PlayerData.IsRoleLocked(3));
		UpdateDailyActivenessDot();
		ActivenessButtDot.SetActive(HasActive);
		UpdateGiftCenterButtDot();
	}

	private void ShowCarsInfo(float delay = 0f) {
	}

	/// <summary>
	/// Returns to the overview; HideRolesInfo does the same from role mode.
	/// </summary>
	private void HideCarsInfo() {
		CurrentSelectMode = SelectMode.None;
		UpdateMode();
	}

	private void ShowRolesInfo(float delay = 0f) {
	}

	private void HideRolesInfo() {
		CurrentSelectMode = SelectMode.None;
		UpdateMode();
	}

	/// <summary>
	/// Fills the car panel from the DTCarsData row for ChoseCarId. Icon i shows when i &lt; Life,
	/// so a Life of 3 shows Life1 to Life3 and hides Life4 and Life5, and a Life of 5 or more shows
	/// all five.
	/// </summary>
	public void UpdateCarsInfo() {
		CarName.text = DTCarsData.Instance.carsData[Player.ChoseCarId].Name;
		CarQuality.spriteName = GameConfig.CARS_QUALITY_SPRITE[DTCarsData.Instance.GetCarQuality(Player.ChoseCarId)];
		CarSkill.text = DTCarsData.Instance.carsData[Player.ChoseCarId].CarSkill;
		SprintTimeSlider.value = DTCarsData.Instance.GetAbilityValue(Player.ChoseCarId , DTCarsData.CarsAbility.SprintTime);
		SpeedSlider.value = DTCarsData.Instance.GetAbilityValue(Player.ChoseCarId , DTCarsData.CarsAbility.Speed);
		GasSlider.value = DTCarsData.Instance.GetAbilityValue(Player.ChoseCarId , DTCarsData.CarsAbility.Gas);
		for(int i = 0; i < 5; i++)
		{
			LifeList[i].gameObject.SetActive(i < DTCarsData.Instance.carsData[Player.ChoseCarId].Life);
		}
	}
	
	/// <summary>
	/// For ScoreAndCoinsAddition it builds two lines, ADDTION_DESCRIBE[0] and [1], both with the
	/// same percentage; for example, data 10 makes both lines end in "10%". Any other type gives
	/// one line, whose description is picked by the enum's integer value.
	/// </summary>
	private void UpgradeRolesInfo() {
		RoleName.text = GameConfig.ROLES_NAME[Player.ChoseRoleId];
		RoleDescribe.text = GameConfig.ROLES_DESCRIBE[Player.ChoseRoleId];
		RoleAbility.text = (GameConfig.ROLES_ADDITION[Player.ChoseRoleId] == GameConfig.AddtionType.ScoreAndCoinsAddition ? GameConfig.ADDTION_QUALITY[GameConfig.ROLES_ADDITION_QUALITY_ID[Player.ChoseRoleId]] + GameConfig.ADDTION_DESCRIBE[0] + GameConfig.ROLES_ADDITION_DATA[Player.ChoseRoleId] + "%\n" + GameConfig.ADDTION_DESCRIBE[1] + GameConfig.ROLES_ADDITION_DATA[Player.ChoseRoleId] + "%" : GameConfig.ADDTION_QUALITY[GameConfig.ROLES_ADDITION_QUALITY_ID[Player.ChoseRoleId]] +  GameConfig.ADDTION_DESCRIBE[(int)GameConfig.ROLES_ADDITION[Player.ChoseRoleId]] +  GameConfig.ROLES_ADDITION_DATA[Player.ChoseRoleId] + "%\n");
	}

	/// <summary>
	/// Sets IsDelay first so OnClick and Update ignore input until the camera's rotation tween
	/// completes and its handler clears the flag. Each branch sets the visibility of the same
	/// widget set, so switching modes leaves nothing from the previous layout showing.
	/// </summary>
	public void UpdateMode() {
		IsDelay = true;
		switch(CurrentSelectMode) {
			case SelectMode.None:
				// In the overview the pet shows only when CheckGuide(11) is false.
				if (!GuideManager.Instance.CheckGuide(11)) {
					MainUIMediator.ShowPet(Player.ChosePetId);
					PetsInfo.gameObject.SetActive(true);
				} else {
					PetsInfo.gameObject.SetActive(false);
				}
				StartBtn.gameObject.SetActive(false);
				ChoseRoles.gameObject.SetActive(false);
				ChoseCars.gameObject.SetActive(false);
				RolesInfo.gameObject.SetActive(false);
				ChoseRole.gameObject.SetActive(false);
				LeftArrow.gameObject.SetActive(false);
				RightArrow.gameObject.SetActive(false);
				Unlock.gameObject.SetActive(false);
				UpgradeCar.gameObject.SetActive(false);
				CarsInfo.gameObject.SetActive(false);
				Common.gameObject.SetActive(true);
				LotteryButt.SetActive(false);
				ShopButt.SetActive(true);
				SignButt.SetActive(true);
				ActivityButt.SetActive(true);
				GiftButt.SetActive(!PlayerData.IsBuyNewGuyGift);
				ActivenessButt.gameObject.SetActive(true);
				GiftCenterButt.gameObject.SetActive(true);
				// The overview tweens start after a 0.2 s delay, while the car and role tweens
				// start at once. Only the rotation tween carries the handler that clears IsDelay.
				GoKitLite.instance.localPositionTo(CARCamera, CommonTime, CARCamera.Find("Common").localPosition, 0.2f, GoKitLiteEasing.Linear.EaseNone, false);
				GoKitLite.instance.localRotationTo(CARCamera, CommonTime, CARCamera.Find("Common").localEulerAngles, 0.2f, GoKitLiteEasing.Linear.EaseNone, false).setCompletionHandler((a) => {
					IsDelay = false;
				});
				break;
			case SelectMode.ModeCars:
				if (GuideManager.Instance.CheckGuide(10)) GuideManager.Instance.ShowGuide(10, this);
				MainUIMediator.HidePet(Player.ChosePetId);
				// The car's sound plays only when this form is on top; its name is built from id +
				// 1, so car 0 plays "che1", and ChangerCars stops that same name.
				if (MainUIMediator.isCurrentTransform(trans)) AudioPlayer.instance.playSound("che" + (Player.ChoseCarId + 1));
				GoKitLite.instance.localPositionTo(CARCamera, ChoseCarsTime, CARCamera.Find("ChoseCars").localPosition, 0f, GoKitLiteEasing.Linear.EaseNone, false);
				GoKitLite.instance.localRotationTo(CARCamera, ChoseCarsTime, CARCamera.Find("ChoseCars").localEulerAngles, 0f, GoKitLiteEasing.Linear.EaseNone, false).setCompletionHandler((a) => {
					IsDelay = false;
				});
				StartBtn.gameObject.SetActive(true);
				// In car mode the ChoseRoles switch is shown. Its animators replay Show only when
				// it was hidden, so calling UpdateMode again in car mode does not restart them.
				if (!ChoseRoles.gameObject.activeSelf) {
					ChoseRoles.gameObject.SetActive(true);					
					AnimatorControler[] controllers = ChoseRoles.GetComponentsInChildren<AnimatorControler>();
					foreach(AnimatorControler x in controllers) {
						x.Show();
					}
				}
				ChoseCars.gameObject.SetActive(false);
				RolesInfo.gameObject.SetActive(false);
				ChoseRole.gameObject.SetActive(false);
				LeftArrow.gameObject.SetActive(true);
				RightArrow.gameObject.SetActive(true);
				CarsInfo.gameObject.SetActive(true);
				Common.gameObject.SetActive(false);
				LotteryButt.SetActive(true);
				ShopButt.SetActive(false);
				SignButt.SetActive(false);
				ActivityButt.SetActive(false);
				GiftButt.SetActive(false);
				ActivenessButt.gameObject.SetActive(false);
				GiftCenterButt.gameObject.SetActive(false);

				UpdateCarsInfo();
				// A locked car shows Unlock with a price label. UnlockCarsCost[id, 0] selects the
				// kind and [id, 1] the value; type 0 sets text only for cars 1 and 6, and any type
				// other than 0 or 3 leaves the previous label text.
				if (PlayerData.IsCarLocked(Player.ChoseCarId)) {
					Unlock.gameObject.SetActive(true);
					UpgradeCar.gameObject.SetActive(false);
					switch (GameConfig.UnlockCarsCost[Player.ChoseCarId, 0]) {
						case 0:
							// The stored coin value is 9527 above the price shown, so a stored
							// 12527 displays 3000.
							if (Player.ChoseCarId == 1) UnlockCostLabel.text = (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] - 9527) + "金币/8元解锁";
							else if (Player.ChoseCarId == 6) UnlockCostLabel.text = (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] - 9527) + "金币/15元解锁";
							break;
						case 3:
							switch (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1]) {
								case 6:	UnlockCostLabel.text = "8元解锁";				
									break;
								case 7:	UnlockCostLabel.text = "12元解锁";				
									break;
								case 4:	UnlockCostLabel.text = "VIP解锁";				
									break;
								case 8:	UnlockCostLabel.text = "15元解锁";				
									break;
								case 3:	UnlockCostLabel.text = "25元解锁";				
									break;
							}
							break;
					}
				} else {
					// Only an unlocked car is recorded as the last choice, stored with 9527 added,
					// which Hide subtracts again; browsing locked cars never changes it.
					PlayerData.UpdateLastChoseCarId(Player.ChoseCarId + 9527);
					Unlock.gameObject.SetActive(false);
					UpgradeCar.gameObject.SetActive(true);
					// The button reads as upgrade unless Gas, SprintTime and Speed are all at
					// their maximum.
					if (!(PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Gas) && PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.SprintTime) && PlayerData.IsCarUpgradeMax(Player.ChoseCarId, DTCarsData.CarsAbility.Speed)))
						UpgradeCar.Find("Label").GetComponent<UILabel>().text = "升 级";
					else 
						UpgradeCar.Find("Label").GetComponent<UILabel>().text = "已满级";
					// The dot shows when UIUpgradeCarForm.CanUpgrade returns true.
					UpgradeCar.Find("Dot").gameObject.SetActive(UIUpgradeCarForm.CanUpgrade());
				}
				break;
			case SelectMode.ModeRoles:
				if (GuideManager.Instance.CheckGuide(10)) GuideManager.Instance.ShowGuide(10, this);
				MainUIMediator.HidePet(Player.ChosePetId);
				GoKitLite.instance.localPositionTo(CARCamera, ChoseRolesTime, CARCamera.Find("ChoseRoles").localPosition, 0f, GoKitLiteEasing.Linear.EaseNone, false);
				GoKitLite.instance.localRotationTo(CARCamera, ChoseRolesTime, CARCamera.Find("ChoseRoles").localEulerAngles, 0f, GoKitLiteEasing.Linear.EaseNone, false).setCompletionHandler((a) => {
					IsDelay = false;
				});
				UpgradeRolesInfo();
				StartBtn.gameObject.SetActive(true);
				ChoseRoles.gameObject.SetActive(false);
				// In role mode the ChoseCars switch is shown, with the same
				// replay-only-when-hidden rule as the car branch.
				if (!ChoseCars.gameObject.activeSelf) {
					ChoseCars.gameObject.SetActive(true);					
					AnimatorControler[] controllers = ChoseCars.GetComponentsInChildren<AnimatorControler>();
					foreach(AnimatorControler x in controllers) {
						x.Show();
					}
				}
				RolesInfo.gameObject.SetActive(true);
				ChoseRole.gameObject.SetActive(false);
				LeftArrow.gameObject.SetActive(true);
				RightArrow.gameObject.SetActive(true);
				UpgradeCar.gameObject.SetActive(false);
				CarsInfo.gameObject.SetActive(false);
				Common.gameObject.SetActive(false);
				LotteryButt.SetActive(true);
				ShopButt.SetActive(false);
				SignButt.SetActive(false);
				ActivityButt.SetActive(false);
				GiftButt.SetActive(false);
				ActivenessButt.gameObject.SetActive(false);
				GiftCenterButt.gameObject.SetActive(false);
				// Cross-fades the role model to its DongZuo animation, named from id + 1.
				MainUIMediator.Instance.RolesModleList[Player.ChoseRoleId].Find("Body").GetComponent<Animation>().CrossFade("DongZuo_" + (Player.ChoseRoleId + 1));
				if (PlayerData.IsRoleLocked(Player.ChoseRoleId)) {
					Unlock.gameObject.SetActive(true);
					// Type 0 prints the stored value minus 9527 as the coin price with a fixed
					// suffix; type 3 picks one fixed label for values 10, 12 or 3.
					switch (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 0]) {
						case 0:
							UnlockCostLabel.text = (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] - 9527) + "金币/12元解锁";
							break;
						case 3:
							if (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] == 10) UnlockCostLabel.text = "10元解锁";
							else if (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] == 12) UnlockCostLabel.text = "20元解锁";
							else if (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] == 3) UnlockCostLabel.text = "25元解锁";
							break;
					}
				} else {
					Unlock.gameObject.SetActive(false);					
					// Same 9527 offset as the car's last choice, undone in Hide.
					PlayerData.UpdateLastChoseRoleId(Player.ChoseRoleId + 9527);
				}
				break;
		}
	}
	
	/// <summary>
	/// Hides the models of the browsed ids before reverting them to the last owned choices. For
	/// example, a stored role of 9529 restores ChoseRoleId 2.
	/// </summary>
	public override void Hide() {
		MainUIMediator.HideCar(Player.ChoseCarId);
		MainUIMediator.HideRole(Player.ChoseRoleId);
		Player.ChoseRoleId = PlayerData.LastChoseRoleId - 9527;
		Player.ChoseCarId = PlayerData.LastChoseCarId - 9527;
		CarsAndRoles.gameObject.SetActive(false);
		CARCamera.gameObject.SetActive(false);
		House.gameObject.SetActive(false);
		base.Hide();
	}

	public override void OnClick(GameObject obj) {
		// Ignores clicks during a camera tween or while another form is on top.
		if (IsDelay || !MainUIMediator.isCurrentTransform(trans)) return;
		switch(obj.name)
		{
			case "Back":
				// Back from the overview leaves the form; from a detail mode it returns to the
				// overview.
				if (CurrentSelectMode == SelectMode.None) {
					// FormId picks the notification sent once the hide animation ends. Back from
					// the overview opens the main form, and GoToMap the big map.
					FormId = Notifications.SHOW_MAIN_FORM;
					PlayHideAnimation();
				} else {
					switch(CurrentSelectMode)
					{						
						case SelectMode.ModeCars:
							HideCarsInfo();
							break;
						case SelectMode.ModeRoles:
							HideRolesInfo();
							break;
						case SelectMode.None:
							CurrentSelectMode = SelectMode.None;
							UpdateMode();
							break;
					}
				}
				break;
			case "AddLife":
				Facade.Instance.SendNotification(NotifyEvent.SHOW_LIFE_FORM);
				break;
			case "BuyCoin":
				Facade.Instance.SendNotification(NotifyEvent.SHOW_COIN_FORM);
				break;
			case "LeftArrow":
				switch(CurrentSelectMode)
				{						
					case SelectMode.ModeCars:
						ChangerCars(-1);
						break;
					case SelectMode.ModeRoles:
						ChangeRoles(-1);
						break;
				}
				break;
			case "RightArrow":
				switch(CurrentSelectMode)
				{						
					case SelectMode.ModeCars:
						ChangerCars(1);
						break;
					case SelectMode.ModeRoles:
						ChangeRoles(1);
						break;
				}
				break;
			case "Start":
				// DoBilling returns false only when both the car and the role are unlocked;
				// otherwise a purchase flow has started and the map waits for it.
				if (!DoBilling()) {
					GoToMap();
				}
				break;
			case "UpgradeCar":
				Facade.Instance.SendNotification(NotifyEvent.SHOW_UPGRADE_CAR_FORM);
				break;
			case "Unlock":
				UnLock(CurrentSelectMode);
				break;
			case "StartChose":
			case "ChoseRoles":
				CurrentSelectMode = SelectMode.ModeRoles;
				ShowRolesInfo(0.5f);
				UpdateMode();
				break;
			case "ChoseCars":
				CurrentSelectMode = SelectMode.ModeCars;
				ShowCarsInfo(0.5f);
				UpdateMode();
				break;
			case "Sign":
				Facade.Instance.SendNotification(NotifyEvent.SHOW_DAILY_REWARD_FORM);
				break;
			case "Shop":
				Facade.Instance.SendNotification(NotifyEvent.SHOW_SHOP_FORM);
				break;
			case "Vip":
				Facade.Instance.SendNotification(NotifyEvent.SHOW_VIP_FORM);
				break;
			case "Activity":
				// Requests sales and blocks input for 1 s; without HasActive it only shows a tip.
				if (HasActive)
				{
					IvyFacade.Instance.RequestIvySales(2, LANG_CODE.ZH_CN, true);
					IsDelay = true;
					StartCoroutine(DelayTime.DelayToDo(() => {
							IsDelay = false;
						}, 1f));
				}
				else
				{
					TipsManager.AddTip("暂无活动！请耐心等待！");
				}
				break;
			case "Gift":
				Facade.Instance.SendNotification(NotifyEvent.SHOW_GIFT_FORM);
				break;
			case "Lottery":
				// The lottery needs level 1 unlocked.
				if (!PlayerData.IsLevelLocked(1)) {
					Facade.Instance.SendNotification(NotifyEvent.SHOW_LOTTERY_FORM);
				} else {
					TipsManager.AddTip("功能未解锁！");
				}
				break;
			case "GoToMap":
				GoToMap();
				break;
			case "DailyActiveness":
				Facade.Instance.SendNotification(NotifyEvent.SHOW_MISSION_FORM);
				break;
			case "RolesGift":
				Facade.Instance.SendNotification(NotifyEvent.SHOW_ROLES_GIFT);
				break;
			case "GiftCenter":
				Facade.Instance.SendNotification(NotifyEvent.SHOW_GIFT_CENTER_FORM);
				break;
		}
	}

	/// <summary>
	/// Stops the old car's sound before changing the id. The id wraps over 0 to 7: 0 with -1 gives
	/// 7, and 7 with +1 gives 0.
	/// </summary>
	private void ChangerCars(int change) {
		AudioPlayer.instance.stopSound("che" + (Player.ChoseCarId + 1));
		Player.ChoseCarId = (Player.ChoseCarId + change + 8) % 8;
		MainUIMediator.ShowCar(Player.ChoseCarId);
		// The new car model bounces in from local position Vector3.up to its current position over
		// 0.5 s.
		GoKitLite.instance.localPositionFrom(MainUIMediator.Instance.CarsModleList[Player.ChoseCarId], 0.5f, Vector3.up, 0f, GoKitLiteEasing.Bounce.EaseOut, false);
		// Rerunning UpdateMode refreshes the info panel, the unlock label and the car sound for
		// the new id.
		UpdateMode();
		ShowCarsInfo();
	}
	
	/// <summary>
	/// Wraps over roles 0 to 4; for example, 4 with +1 gives 0.
	/// </summary>
	private void ChangeRoles(int change) {
		AudioPlayer.instance.stopLastSounds();
		Player.ChoseRoleId = (Player.ChoseRoleId + change + 5) % 5;
		MainUIMediator.ShowRole(Player.ChoseRoleId);
		UpdateMode();
		ShowRolesInfo();
	}

	/// <summary>
	/// Type 0 pays with coins when there are enough; otherwise, if billing is supported, cars 1 and
	/// 6 bill ids 5 and 9. For type 3, value 4 opens the VIP form and 3 the discount VIP form, and
	/// any other value is billed directly as the id.
	/// </summary>
	private void UnLock(SelectMode selectmode) {
		switch (selectmode)
		{
			case SelectMode.ModeCars:
				switch (GameConfig.UnlockCarsCost[Player.ChoseCarId, 0]) {
					case 0:
						if (PlayerData.IsCoinsEnough(GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] - 9527)) {
							// Coins - stored + 9527 equals Coins - price; for example, 10000 coins
							// and a stored 12527 leave 7000.
							PlayerData.UpdateCoins(PlayerData.Coins - GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] + 9527);
							PlayerData.UnlockCar(Player.ChoseCarId);
							TipsManager.AddTip(TipsManager.TipType.TipCars, Player.ChoseCarId);
							UpdateMode();
							// CheckCar continues a pending Start: it goes to the map or unlocks
							// the role next.
							CheckCar();
							MainUIMediator.UpdateTopBar();
						} else if (IvyFacade.Instance.IsBillingSupported()) {
							if (Player.ChoseCarId == 1)
								IvyFacade.Instance.DoBilling(5);
							else if (Player.ChoseCarId == 6)
								IvyFacade.Instance.DoBilling(9);
						}
						break;
					case 3:
						if (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] == 4) {
							Facade.Instance.SendNotification(NotifyEvent.SHOW_VIP_FORM);
						} else if (GameConfig.UnlockCarsCost[Player.ChoseCarId, 1] == 3) {
							Facade.Instance.SendNotification(NotifyEvent.SHOW_DISCOUNT_VIP_FORM);
						} else if (IvyFacade.Instance.IsBillingSupported())
							IvyFacade.Instance.DoBilling(GameConfig.UnlockCarsCost[Player.ChoseCarId, 1]);
						break;
				}
				break;
			case SelectMode.ModeRoles:
				switch (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 0]) {
					case 0:
						// Same coin rule as cars; if coins fall short, only role 2 falls back to
						// billing, with id 11.
						if (PlayerData.IsCoinsEnough(GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] - 9527)) {
							PlayerData.UpdateCoins(PlayerData.Coins - GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] + 9527);
							PlayerData.UnlockRole(Player.ChoseRoleId);
							TipsManager.AddTip(TipsManager.TipType.TipRoles, Player.ChoseRoleId);
							UpdateMode();
							CheckRole();
							MainUIMediator.UpdateTopBar();
						} else if (IvyFacade.Instance.IsBillingSupported() && Player.ChoseRoleId == 2){
							IvyFacade.Instance.DoBilling(11);
						}
						break;
					case 3:
						if (GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1] == 3) {
							Facade.Instance.SendNotification(NotifyEvent.SHOW_DISCOUNT_VIP_FORM);
						} else if (IvyFacade.Instance.IsBillingSupported())
							IvyFacade.Instance.DoBilling(GameConfig.UnlockRolesCost[Player.ChoseRoleId, 1]);
						break;
				}
				break;
		}
		// Saves on every path, including when nothing changed.
		PlayerData.SavaData();
	}
	
	//解锁车辆成功	
	public void UnlockCarsSuccess() {
		// Relayouts to drop the Unlock button, continues any pending Start through CheckCar, then
		// saves.
		UpdateMode();
		CheckCar();
		PlayerData.SavaData();
	}
	
	//解锁车辆失败
	public void UnlockCarsFailed() {
		// Failure still runs CheckCar, which with PrepareToMap set may still go to the map or
		// start the role unlock.
		CheckCar();
	}
	
	//解锁角色成功	
	public void UnlockRolesSuccess() {
		UpdateMode();
		CheckRole();
		PlayerData.SavaData();
	}
	
	//解锁角色失败
	public void UnlockRolesFailed() {
		CheckRole();
	}

	/// <summary>
	/// Acts only while PrepareToMap is set. In role mode the car was the second item paid for, so
	/// it goes to the map. In car mode it goes to the map if the role is unlocked, or starts the
	/// role unlock if not.
	/// </summary>
	public void CheckCar() {
		if (PrepareToMap) {
			if (CurrentSelectMode == SelectMode.ModeRoles || (CurrentSelectMode == SelectMode.ModeCars && (!PlayerData.IsRoleLocked(Player.ChoseRoleId)))) {
				GoToMap();
				return;
			} else if (PlayerData.IsRoleLocked(Player.ChoseRoleId)) {
				UnLock(SelectMode.ModeRoles);
				return;
			}
		}
	}

	/// <summary>
	/// Mirror of CheckCar: in car mode it goes to the map, and in role mode it goes to the map or
	/// starts the car unlock.
	/// </summary>
	public void CheckRole() {
		if (PrepareToMap) {
			if (CurrentSelectMode == SelectMode.ModeCars || (CurrentSelectMode == SelectMode.ModeRoles && (!PlayerData.IsCarLocked(Player.ChoseCarId)))) {
				GoToMap();
				return;
			} else if (PlayerData.IsCarLocked(Player.ChoseCarId)) {
				UnLock(SelectMode.ModeCars);
				return;
			}
		}
	}

	public void GoToMap() {
		// Clears PrepareToMap so later unlock callbacks do not start another exit; the big map
		// notification is sent once the hide animation ends.
		PrepareToMap = false;
		FormId = Notifications.SHOW_BIGMAP_FORM;
		PlayHideAnimation();
	}

	/// <summary>
	/// Guarded because it can be called before the first Show, while the cached references are
	/// still null.
	/// </summary>
	public void UpdateTopBar() {
		if (TopBar != null) {
			TopBar.UpdateTopBar();
			CheckLotteryDot();
			CheckShopDot();
		}
		if (trans != null) GiftButt.SetActive(!PlayerData.IsBuyNewGuyGift);
	}

	public void UpdateTimeBar(int time) {
		if (TopBar != null) TopBar.UpdatTime(time);
	}

	public void SetTimeBarActive(bool isShow) {
		if (TopBar != null) TopBar.SetTimeBarActive(isShow);
	}

	/// <summary>
	/// Checks swipes every frame. In the overview a tap raycasts through the car camera, and the
	/// collider names Cars, Roles and Pets choose car mode, role mode or the lottery form.
	/// </summary>
	void Update() {
		if ((IsDelay == false) && MainUIMediator.isCurrentTransform(trans)) {
			TouchAngleInput();	
			if (Input.GetMouseButtonDown(0) && CurrentSelectMode == SelectMode.None) {
				Ray ray = _CARCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit)) {
					if (hit.collider.name.Equals("Cars")) {
						CurrentSelectMode = SelectMode.ModeCars;
						ShowCarsInfo(0f);
						UpdateMode();
					} else 
					if (hit.collider.name.Equals("Roles")) {
						CurrentSelectMode = SelectMode.ModeRoles;
						ShowRolesInfo(0f);
						UpdateMode();
					} else 
					if (hit.collider.name.Equals("Pets")){
						Facade.Instance.SendNotification(NotifyEvent.SHOW_LOTTERY_FORM);
					}
				}
			}
		}
	}

	//角色或者车辆滑动
	private void TouchAngleInput() {	
		// A drag start is not recorded while CheckGuide(10) is true.
		if (Input.GetMouseButtonDown(0) && !GuideManager.Instance.CheckGuide(10)) {
			CurrentPos = Input.mousePosition;
			ActiveInput = true;
		} 
		if (Input.GetMouseButton(0) && ActiveInput) {
			// Moves of more than 50 pixels count. A right drag within ±45 by getAngle calls
			// FlipLeft and a left drag FlipRight; vertical drags use the x direction with their
			// own angle limits.
			float Angle = CalculateAngle.getAngle(CurrentPos, Input.mousePosition);
			if (Input.mousePosition.x - CurrentPos.x > 50f) {
				if (Angle < 45 && Angle > -45) {
					FlipLeft();
					ActiveInput = false;
				}
			} else 
			if (Input.mousePosition.x - CurrentPos.x < -50f) {
				if (Angle < 45 && Angle > -45) {
					FlipRight();
					ActiveInput = false;
				}
			} else
			if (Input.mousePosition.y - CurrentPos.y > 50f) {
				if (Input.mousePosition.x - CurrentPos.x > 0) {
					if (Angle <= 45 && Angle >= -45) {
						FlipLeft();
						ActiveInput = false;
					}
				} else if (Input.mousePosition.x - CurrentPos.x < 0) {
					if (Angle >= -45) {
						FlipRight();
						ActiveInput = false;
					}
				}
			} else
			if (Input.mousePosition.y - CurrentPos.y < -50f) {
				if (Input.mousePosition.x - CurrentPos.x > 0) {
					if (Angle >= -45) {
						FlipLeft();
						ActiveInput = false;
					}
				} else if (Input.mousePosition.x - CurrentPos.x < 0) {
					if (Angle <= 45) {
						FlipRight();
						ActiveInput = false;
					}
				}
			}
			// A flip clears ActiveInput, so each press flips at most once until the next press.
			if (ActiveInput == false) CurrentPos = Input.mousePosition;
		}
		// Releasing the button ends the drag.
		if (Input.GetMouseButtonUp(0)) ActiveInput = false;
	}

	/// <summary>
	/// Steps to the previous car or role; FlipRight steps to the next. Neither does anything in the
	/// overview.
	/// </summary>
	public void FlipLeft() {
		switch(CurrentSelectMode)
		{						
			case SelectMode.ModeCars:
				ChangerCars(-1);
				break;
			case SelectMode.ModeRoles:
				ChangeRoles(-1);
				break;
			default:
				break;
		}
	}

	public void FlipRight() {
		switch(CurrentSelectMode)
		{						
			case SelectMode.ModeCars:
				ChangerCars(1);
				break;
			case SelectMode.ModeRoles:
				ChangeRoles(1);
				break;
			default:
				break;
		}
	}
		
	/// <summary>
	/// Plays the role's ZhanLi animation at once, while StandAniOver cross-fades into it.
	/// </summary>
	public void DoPoseOver() {
		MainUIMediator.Instance.RolesModleList[Player.ChoseRoleId].Find("Body").GetComponent<Animation>().Play("ZhanLi_" + (Player.ChoseRoleId + 1));
	}
	
	public void StandAniOver() {
		MainUIMediator.Instance.RolesModleList[Player.ChoseRoleId].Find("Body").GetComponent<Animation>().CrossFade("ZhanLi_" + (Player.ChoseRoleId + 1));
	}

	/// <summary>
	/// Hides the form and its models before sending FormId, so the next form opens after this one
	/// is gone.
	/// </summary>
	public override void HideAnimationeEnd() {
		IsDelay = false;
		Hide();
		Facade.Instance.SendNotification(FormId);
	}
	
	//购买与验证
	private bool DoBilling() {
		switch (CurrentSelectMode)
		{
			case SelectMode.ModeCars:
				if (PlayerData.IsCarLocked(Player.ChoseCarId)) {
					PrepareToMap = true;
					CheckBilling(SelectMode.ModeCars);					
				} else if (PlayerData.IsRoleLocked(Player.ChoseRoleId)) {
					PrepareToMap = true;
					CheckBilling(SelectMode.ModeRoles);
				} else {
					return false;
				}
				break;
			case SelectMode.ModeRoles:
				if (PlayerData.IsRoleLocked(Player.ChoseRoleId)) {
					PrepareToMap = true;
					CheckBilling(SelectMode.ModeRoles);
				} else if (PlayerData.IsCarLocked(Player.ChoseCarId)) {
					PrepareToMap = true;
					CheckBilling(SelectMode.ModeCars);					
				} else {
					return false;
				}
				break;
		}
		return true;
	}
	
	//检测能否进行购买
	private void CheckBilling(SelectMode mode) {
		switch (mode)
		{
			case SelectMode.ModeCars:
				switch (Player.ChoseCarId)
				{
					case 1:
						RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car1;
						Facade.Instance.SendNotification(NotifyEvent.SHOW_RECOMMEND_FORM);
						break;
					case 2:
						RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car2;
						Facade.Instance.SendNotification(NotifyEvent.SHOW_RECOMMEND_FORM);
						break;
					case 3:
						RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car3;
						Facade.Instance.SendNotification(NotifyEvent.SHOW_RECOMMEND_FORM);
						break;
					case 4:
						Facade.Instance.SendNotification(NotifyEvent.SHOW_VIP_FORM);
						break;
					case 5:
						RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car5;
						Facade.Instance.SendNotification(NotifyEvent.SHOW_RECOMMEND_FORM);
						break;
					case 6:
						RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Car6;
						Facade.Instance.SendNotification(NotifyEvent.SHOW_RECOMMEND_FORM);
						break;	
					case 7:	
						Facade.Instance.SendNotification(NotifyEvent.SHOW_DISCOUNT_VIP_FORM);
						break;
				}
				break;
			case SelectMode.ModeRoles:
				switch (Player.ChoseRoleId) {
					case 1:
						RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Role1;
						Facade.Instance.SendNotification(NotifyEvent.SHOW_RECOMMEND_FORM);
						break;
					case 2:
						RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Role2;
						Facade.Instance.SendNotification(NotifyEvent.SHOW_RECOMMEND_FORM);
						break;
					case 3:
						RecommendManager.CurrentRecommend = RecommendManager.RecommendType.Role3;
						Facade.Instance.SendNotification(NotifyEvent.SHOW_RECOMMEND_FORM);
						break;
					case 4:
						Facade.Instance.SendNotification(NotifyEvent.SHOW_DISCOUNT_VIP_FORM);
						break;
				}
				break;
		}
	}
	
	/// <summary>
	/// The dot shows for a free lottery, a VIP lottery, more than 9527 pet lottery cards, or 5000
	/// coins.
	/// </summary>
	public void CheckLotteryDot() {
		LotteryDot.SetActive(UILotteryForm.IsFreeLottery || PlayerData.IsVipLottery || (PlayerData.PetLotteryCards > 9527) || PlayerData.IsCoinsEnough(5000));
	}
	
	/// <summary>
	/// The first upgradable item among 0 to 5 turns the dot on and returns; if none is upgradable,
	/// the dot turns off.
	/// </summary>
	public void CheckShopDot() {
		for (int i = 0; i < 6; i++) {
			if (UIShopForm.CanItemUpgrade(i)) {
				ShopDot.SetActive(true);
				return;
			}
		}
		ShopDot.SetActive(false);
	}
	
	/// <summary>
	/// The dot shows when CheckReward returns anything above -1.
	/// </summary>
	public void UpdateDailyActivenessDot() {
		DailyActivenessDot.gameObject.SetActive((UIDailyMissionForm.CheckReward() > -1));
	}

	public void HideRolesGiftButt() {
		RolesGiftButt.SetActive(false);
	}
	
	/// <summary>
	/// The dot shows while at least one mail reward is waiting.
	/// </summary>
	public void UpdateGiftCenterButtDot() {
		GiftCenterButtDot.SetActive((PlayerData.GetMailRewardCount() > 0));
	}
}
