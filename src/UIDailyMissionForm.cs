/*
 * Shows daily mission progress in a popup and lets the player claim the rewards for each
 * activeness box. Show looks up the child widgets by hierarchy path once. Init then fills the
 * progress bar, the four reward boxes and the nine mission rows from PlayerData and
 * DailyMissionManager. After the show animation, InitReward decides whether the claim button is
 * live. Stored activeness and progress values carry a 9527 offset: it is subtracted for display
 * and added to each threshold before comparing. Tapping a box opens an animated tip listing that
 * box's rewards, and the next mouse press closes it.
 */
using UnityEngine;

public class UIDailyMissionForm : BasePopupUI {
	/// <summary>
	/// The four reward boxes are indexed like DailyMissionManager.ActivenessPoint, and each box's
	/// GetTip child marks it as claimed.
	/// </summary>
	private UISprite[] BoxArr= new UISprite[4];
	private GameObject[] HaveGotTipArr = new GameObject[4];
	private UILabel[] ActivenessPointNumArr = new UILabel[4];

	/// <summary>
	/// The nine mission rows are indexed like DailyMissionManager.MissionArr and
	/// PlayerData.DailyMissionProgressArr.
	/// </summary>
	private UILabel[] MissionTargetArr = new UILabel[9];
	private UILabel[] MissionProgArr = new UILabel[9];
	private UILabel[] MissionActivenessArr = new UILabel[9];
	private GameObject[] MissionFinished = new GameObject[9];
	
	private UISlider ProgressBar;
	private UILabel NowActivitNum;
	private UILabel NeedAcitivitNum;
	
	#region Tips
	private Transform Tips;
	private UISprite TipsSprite;
	private Transform Coins;
	private Transform EndlessStartSprints;
	private Transform EndlessRadars;
	private Transform EndlessScoreAddition;
	private Transform EndlessComboLastTimes;
	/// <summary>
	/// Holds the index of the box whose tip is open, or -1 when no tip is showing; Update and
	/// ShowRewardTips both treat -1 as closed.
	/// </summary>
	private int ShowRewardId = -1;	
	private int ShowTipsIndex = 0;
	#endregion
	
	#region Button
	private UISprite MissionGetBtnSprite;
	/// <summary>
	/// Holds the box index from CheckReward that the claim button will grant, or -1 when nothing
	/// can be claimed.
	/// </summary>
	private int GetMissionRewardId = -1;
	#endregion

	public override void Show() {
		base.Show();
		
		// Child lookups run only on the first Show, while trans is unset; later shows reuse the
		// cached references and just refresh the data.
		if (trans == null) {
			trans = transform;
			#region ProgressBar			
			ProgressBar = trans.Find("ReadyBG/Progress").
				GetComponent<UISlider>();
			
			for(int i = 0; i < BoxArr.Length; ++i) {
				BoxArr[i] = trans.Find("ReadyBG/Progress/Box/Box"+(i + 1)).
					GetComponent<UISprite>();
				HaveGotTipArr[i] = BoxArr[i].transform.Find("GetTip").gameObject;
				ActivenessPointNumArr[i] = trans.Find("ReadyBG/Progress/BoxNum/Box"+(i+1)+"/Label").
					GetComponent<UILabel>();
			}
			
			NowActivitNum = trans.Find("ReadyBG/ActivityBar/NowActivitNum").
				GetComponent<UILabel>();
			NeedAcitivitNum = trans.Find("ReadyBG/ActivityBar/NeedAcitivitNum").
				GetComponent<UILabel>();
			#endregion
			
			#region list
			for(int i = 0; i < MissionTargetArr.Length; ++i) {
				MissionTargetArr[i] = trans.Find("ReadyBG/MissionList/list"+(i + 1)+"/info").
					GetComponent<UILabel>();
				MissionProgArr[i] = trans.Find("ReadyBG/MissionList/list"+(i + 1)+"/Num").
					GetComponent<UILabel>();
				MissionActivenessArr[i] = trans.Find("ReadyBG/MissionList/list"+(i + 1)+"/Num2").
					GetComponent<UILabel>();
					MissionFinished[i] = trans.Find("ReadyBG/MissionList/list"+(i + 1)+"/Finished").
						gameObject;
			}
			#endregion
			
			#region Tips 
			Tips = trans.Find("Tips");
			TipsSprite = Tips.GetComponent<UISprite>();
			Coins = Tips.Find("Coins");
			EndlessStartSprints = Tips.Find("EndlessStartSprints");
			EndlessRadars = Tips.Find("EndlessRadars");
			EndlessScoreAddition = Tips.Find("EndlessScoreAddition");
			EndlessComboLastTimes = Tips.Find("EndlessComboLastTimes");
			#endregion
			
			#region Button
			MissionGetBtnSprite = trans.Find("ReadyBG/MissionGetBtn").
				GetComponent<UISprite>();
			#endregion
			
			AddAnimatorControlerList(trans);
		}

		// Init runs on every show, so the view matches current player data and any tip state is
		// reset.
		Init();
		PlayShowAnimation();
	}
	private void Init() {
		ShowTipsIndex = 0;
		ShowRewardId = -1;
		GetMissionRewardId = -1;
		
		#region Update Progress Bar
		// As a worked example, a stored value of 9527 + 45 gives a slider value of 0.45.
		ProgressBar.value = (PlayerData.CurrentActivess - 9527) / 100f;
		int reachedCount = 0;
		
		// reachedCount ends as one past the highest threshold reached, and boxes at index below
		// reachedCount are lit. Since the check runs before the color is set, box i is lit exactly when its own
		// threshold is met, assuming thresholds ascend.
		for(int i = 0; i < BoxArr.Length; ++i) {
			if(PlayerData.CurrentActivess >= DailyMissionManager.Instance.
				ActivenessPoint[i] + 9527) {
				reachedCount = i + 1;
			}
			BoxArr[i].color = (reachedCount > i) ? Color.white : Color.black;
			ActivenessPointNumArr[i].text = DailyMissionManager.Instance.
				ActivenessPoint[i].ToString();
		}
		
		NowActivitNum.text = (PlayerData.CurrentActivess - 9527).ToString();
		// The "points needed" label is hidden once activeness reaches the last threshold. Below it
		// ActivenessPoint[reachedCount] is read, and reachedCount stays below the array length.
		if(PlayerData.CurrentActivess >= DailyMissionManager.Instance.
			ActivenessPoint[DailyMissionManager.Instance.ActivenessPoint.Length - 1] + 9527) {
			NeedAcitivitNum.gameObject.SetActive(false);
		}else {
			NeedAcitivitNum.gameObject.SetActive(true);
			NeedAcitivitNum.text = 
				(DailyMissionManager.Instance.ActivenessPoint[reachedCount] - PlayerData.CurrentActivess + 9527).ToString();
		}
		#endregion
		
		#region Update List
		for(int i = 0; i < MissionTargetArr.Length; ++i) {
			MissionTargetArr[i].text = DailyMissionManager.Instance.MissionArr[i].Describe;
			MissionActivenessArr[i].text = DailyMissionManager.Instance.MissionArr[i].Activeness + "点";
			// Progress reads current/target with the offset removed, so stored 9530 with target 5
			// reads 3/5. The Finished marker appears once stored progress reaches target + 9527.
			MissionProgArr[i].text = 
				(PlayerData.DailyMissionProgressArr[i] - 9527) + "/" + 
					DailyMissionManager.Instance.MissionArr[i].TargetNum;
			
			MissionFinished[i].SetActive(PlayerData.DailyMissionProgressArr[i] >= 
				DailyMissionManager.Instance.MissionArr[i].TargetNum + 9527);
		}
		#endregion
		
		#region Tips
		// Any tip left open from an earlier show is hidden.
		Tips.gameObject.SetActive(false);
		#endregion 
	}
	public override void ShowAnimationEnd ()
	{
		base.ShowAnimationEnd ();
		
		// Claim state is evaluated only after the show animation ends, so the button and the
		// claimed markers update then rather than in Init.
		InitReward();
	}
	
	public override void OnClick(GameObject obj) {
		// Clicks are ignored while a tip animation runs; ShowRewardTips sets IsDelay, and its
		// scale tween's completion handler clears it.
		if(IsDelay) {
			return;	
		}
		
		switch(obj.name) {
		case "Close":
			Hide();
			MainUIMediator.ClosePopupUI(trans);
			break;
		case "Box1":
			ShowRewardTips(0);
			break;
		case "Box2":
			ShowRewardTips(1);
			break;
		case "Box3":
			ShowRewardTips(2);
			break;
		case "Box4":
			ShowRewardTips(3);
			break;
		case "MissionGetBtn":
			// InitReward enables this button's collider only when CheckReward found a claimable
			// box.
			GetReward(GetMissionRewardId);
			break;
		default:
			break;
		}
	}
	private void InitReward() {
		GetMissionRewardId = CheckReward();
		
		// A live button is enabled, pulses with its TweenScale and is drawn white; otherwise all
		// three are switched off and it is drawn black.
		if(GetMissionRewardId != -1) {
			MissionGetBtnSprite.collider.enabled = 
				MissionGetBtnSprite.GetComponent<TweenScale>().enabled = true;
			MissionGetBtnSprite.color = Color.white;
		}else {
			MissionGetBtnSprite.collider.enabled = 
				MissionGetBtnSprite.GetComponent<TweenScale>().enabled = false;
			MissionGetBtnSprite.color = Color.black;
		}
		
		// GetReward raises DailyActiveness to a box's stored threshold when that box is claimed.
		// Every box at or below that level then shows its GetTip marker.
		for(int i = 0; i < DailyMissionManager.Instance.
			ActivenessPoint.Length; ++i) {
			HaveGotTipArr[i].SetActive(PlayerData.DailyActiveness >= 
				DailyMissionManager.Instance.	ActivenessPoint[i] + 9527);
		}
	}
	/// <summary>
	/// Returns the lowest box whose stored threshold lies above DailyActiveness but not above
	/// CurrentActivess, or -1 if there is none. For example, with thresholds 20, 40, 60 and 100,
	/// DailyActiveness at offset + 20 and CurrentActivess at offset + 65, it returns 1.
	/// </summary>
	public static int CheckReward() {
		if(PlayerData.CurrentActivess > PlayerData.DailyActiveness) {
			for (int i = 0; i < DailyMissionManager.Instance.ActivenessPoint.Length; ++i) {
				if(PlayerData.DailyActiveness < DailyMissionManager.Instance.ActivenessPoint[i] + 9527 &&
				    DailyMissionManager.Instance.ActivenessPoint[i] + 9527 <= PlayerData.CurrentActivess) {
					return i;
				}
			}
		}
		return -1;
	}
	private void GetReward(int rewardid) {
		// Raising DailyActiveness to this box's stored threshold marks it, and every lower box, as
		// claimed. CheckReward then only looks at boxes above it.
		PlayerData.UpdateDailyActiveness(DailyMissionManager.Instance.ActivenessPoint[rewardid] + 9527);
		// Each reward entry of the box is added to the matching player stock and queued as a tip;
		// entry types without a case are skipped.
		for(int i = 0; i < DailyMissionManager.Instance.
				MissionReward[rewardid].dmr.Length; ++i) {
					int num = DailyMissionManager.Instance.
				MissionReward[rewardid].dmr[i].RewardAmount;
			switch (DailyMissionManager.Instance.MissionReward[rewardid].dmr[i].RewardType) 
			{
			case GameConfig.DailyRewardType.Coins:
				PlayerData.UpdateCoins(PlayerData.Coins + num);
				TipsManager.AddTip(TipsManager.TipType.TipCoins, num);
				break;
			case GameConfig.DailyRewardType.EndlessStartSprints:
				PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + num);
				TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, num);
				break;
			case GameConfig.DailyRewardType.EndlessRadars:
				PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + num);
				TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, num);
				break;
			case GameConfig.DailyRewardType.EndlessComboLastTimes:
				PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes + num);
				TipsManager.AddTip(TipsManager.TipType.TipEndlessComboLastTime,	num);
				break;
			case GameConfig.DailyRewardType.EndlessScoreAddition:
				PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition + num);
				TipsManager.AddTip(TipsManager.TipType.TipEndlessScoreAddition, num);
				break;
			default:
					break;
			}
		}
		
		// Re-running InitReward checks claimability again. With several boxes reached, each click
		// claims the lowest unclaimed one, and the button stays live until none are left.
		InitReward();
		
		// Other forms refresh their activeness dots only if they exist and are active; the top bar
		// is updated and data is saved after all grants.
		if(UIBigMapForm.Instance != null &&
		   UIBigMapForm.Instance.gameObject.activeInHierarchy) {
			UIBigMapForm.Instance.UpdateDailyActivenessDot();
		}
		
		if(UISelectCarForm.Instance != null &&
		   UISelectCarForm.Instance.gameObject.activeInHierarchy) {
			UISelectCarForm.Instance.UpdateDailyActivenessDot();
		}
		
		MainUIMediator.UpdateTopBar();
		PlayerData.SavaData();
	}
	
	private void ShowRewardTips(int rewardid) {
		// Tapping the box whose tip is already open does nothing, while a different box reopens
		// the tip at its own position.
		if(ShowRewardId == rewardid) {
			return;	
		}else {
			this.ShowRewardId = rewardid;
		}
		
		Tips.gameObject.SetActive(true);
		
		// Four of the item children are hidden here; GetItemTrans re-activates each one this box's
		// rewards use.
		EndlessStartSprints.gameObject.SetActive(false);
		EndlessRadars.gameObject.SetActive(false);
		EndlessScoreAddition.gameObject.SetActive(false);
		EndlessComboLastTimes.gameObject.SetActive(false);
		
		// The tip starts at the box, scaled to 0.2. It then rises 100 units with an elastic ease
		// over duration 1 and grows to full scale with a bounce over 0.8.
		Tips.position = BoxArr[rewardid].transform.position;
		
		IsDelay = true;
		
		Tips.localScale = Vector3.one * 0.2f;
		Prime31.GoKitLite.GoKitLite.instance.localPositionTo(Tips, 1f,
			Tips.localPosition + Vector3.up * 100f, 0f, GoKitLiteEasing.Elastic.EaseOut, false);
		
		Prime31.GoKitLite.GoKitLite.instance.scaleTo(Tips, 0.8f,
			Vector3.one, 0f, GoKitLiteEasing.Bounce.EaseOut, false).setCompletionHandler((Transform a)=> {
				IsDelay = false;
			});
		
		Transform t;
		
		// Background size and item layout depend on how many reward entries the box has; counts
		// outside 1 to 4 set no size or positions.
		switch(DailyMissionManager.Instance.MissionReward[rewardid].dmr.Length) {
		case 1:
			TipsSprite.width = 100;
			TipsSprite.height = 100;
			t = GetItemTrans(DailyMissionManager.Instance.
			MissionReward[rewardid].dmr[0].RewardType);
			t.Find("Label").GetComponent<UILabel>().text = 
				"x" + DailyMissionManager.Instance.
				MissionReward[rewardid].dmr[0].RewardAmount;
			t.localPosition = Vector3.zero + Vector3.up * 5f;
			break;
		case 2:
			TipsSprite.width = 140;
			TipsSprite.height = 100;
			for(int i = 0; i < DailyMissionManager.Instance.MissionReward[rewardid].dmr.Length; ++i) {
				t = GetItemTrans(DailyMissionManager.Instance.
					MissionReward[rewardid].dmr[i].RewardType);
				t.Find("Label").GetComponent<UILabel>().text = 
					"x" + DailyMissionManager.Instance.
					MissionReward[rewardid].dmr[i].RewardAmount;
				// The two entries sit side by side at x = -30 and x = 30.
				t.localPosition = 
					new Vector3(-30f + i % 2 * 60, 5f, 0f);
			}
			break;
		case 3:
		case 4:
			TipsSprite.width = 140;
			TipsSprite.height = 160;
			for(int i = 0; i < DailyMissionManager.Instance.MissionReward[rewardid].dmr.Length; ++i) {
				t = GetItemTrans(DailyMissionManager.Instance.
					MissionReward[rewardid].dmr[i].RewardType);
				t.Find("Label").GetComponent<UILabel>().text = 
					"x" + DailyMissionManager.Instance.
					MissionReward[rewardid].dmr[i].RewardAmount;
				// The entries fill a 2x2 grid column by column: i=0 at (-35, 40), i=1 at (-35,
				// -30), i=2 at (35, 40) and i=3 at (35, -30).
				t.localPosition = 
					new Vector3(-35f + i / 2 * 70f, 35f - i % 2 * 70f + 5f, 0f);
			}
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Activates and returns the tip child for a reward type; a type not listed returns null.
	/// </summary>
	private Transform GetItemTrans(GameConfig.DailyRewardType type) {
		switch(type) {
		case GameConfig.DailyRewardType.Coins:
			Coins.gameObject.SetActive(true);
			return Coins;
		case GameConfig.DailyRewardType.EndlessStartSprints:
			EndlessStartSprints.gameObject.SetActive(true);
			return EndlessStartSprints;
		case GameConfig.DailyRewardType.EndlessRadars:
			EndlessRadars.gameObject.SetActive(true);
			return EndlessRadars;
		case GameConfig.DailyRewardType.EndlessComboLastTimes:
			EndlessComboLastTimes.gameObject.SetActive(true);
			return EndlessComboLastTimes;
		case GameConfig.DailyRewardType.EndlessScoreAddition:
			EndlessScoreAddition.gameObject.SetActive(true);
			return EndlessScoreAddition;
		default:
			return null;
		}
	}
	/// <summary>
	/// This override has an empty body, so the base HideAnimationeEnd does not run.
	/// </summary>
	public override void HideAnimationeEnd ()
	{
		
	}
	
	/// <summary>
	/// Any left mouse press while a tip is open closes it and clears ShowRewardId, which lets the
	/// same box be tapped again to reopen it.
	/// </summary>
	private void Update() {
		if(Input.GetMouseButtonDown(0) &&
		   ShowRewardId != -1) {
			Tips.gameObject.SetActive(false);
			ShowRewardId = -1;
		}
	}
}
