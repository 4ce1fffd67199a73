/*
 * Drives a popup with three panels: a timed coin-and-prop reward, a free lottery countdown and a
 * count of shop items that can be upgraded. Show caches its widgets on the first call, fills the
 * reward row, then uses InvokeRepeating to call UpdateTime every second, which refreshes both
 * countdowns. The reward countdown uses PlayerData's progress index, get-time point and
 * accumulated interval. GetReward and StaticSaveTimeInterval rewrite these values in forms that
 * UpdateTimeReward's formula expects. The lottery and shop buttons hide this form and ask the
 * facade to show the other form.
 */
using UnityEngine;
public class UITimeRewardForm : BasePopupUI {
	private UISprite GetTimeReward;
	private UISprite GoToLottery;
	private UISprite GoToShop;
	
	private UILabel CoinsNum;
	private UILabel PropsNum;
	
	private GameObject EndlessStartSprint;
	private GameObject EndlessComboLastTime;
	private GameObject EndlessScoreAddition;
	private GameObject EndlessRadar;
	
	private UILabel TimeRewardLastTime;
	private UILabel FreeLotteryLastTime;
	
	private UILabel CanUpGradeItems;
	
	private bool IsGetAllTimeReward;
	
	
	public override void Show () {
		base.Show();
		if(trans==null)
		{
			trans = transform;
			GetTimeReward = trans.Find("TimeReward/TimeReward/GetTimeReward").GetComponent<UISprite>();
			GoToLottery = trans.Find("LotteryFree/LotteryFree/GoToLottery").GetComponent<UISprite>();
			GoToShop = trans.Find("Shop/Shop/GoToShop").GetComponent<UISprite>();
			
			CoinsNum = trans.Find("TimeReward/TimeReward/CoinIcon/CoinsNum").GetComponent<UILabel>();
			PropsNum = trans.Find("TimeReward/TimeReward/PropIcon/PropsNum").GetComponent<UILabel>();
			
			EndlessStartSprint = trans.Find("TimeReward/TimeReward/PropIcon/EndlessStartSprint").gameObject;
			EndlessComboLastTime = trans.Find("TimeReward/TimeReward/PropIcon/EndlessComboLastTime").gameObject;
			EndlessScoreAddition = trans.Find("TimeReward/TimeReward/PropIcon/EndlessScoreAddition").gameObject;
			EndlessRadar = trans.Find("TimeReward/TimeReward/PropIcon/EndlessRadar").gameObject;
			
			TimeRewardLastTime = trans.Find("TimeReward/TimeReward/TimeRewardLastTime").GetComponent<UILabel>();
			FreeLotteryLastTime = trans.Find("LotteryFree/LotteryFree/FreeLotteryLastTime").GetComponent<UILabel>();
			CanUpGradeItems = trans.Find("Shop/Shop/CanUpGradeItems").GetComponent<UILabel>();
			AddAnimatorControlerList(trans);
		}
		
		UpdateShop();
		
		// set time reward
		InitTimeReward();			
		// The first call runs at once, then every second while the component is active.
		InvokeRepeating("UpdateTime",0,1.0f);
		
		PlayShowAnimation();		
	}
	public void InitTimeReward()
	{
		
		// Progress minus GameConfig.ADD indexes both reward tables. Once progress reaches the
		// table length plus ADD, i is stepped back to the last row, so the final reward stays on
		// display. If TIME_REWARD_TIME has 5 entries, i becomes 4.
		int i = PlayerData.TimeRewardProgress-GameConfig.ADD;
		if(PlayerData.TimeRewardProgress>=GameConfig.TIME_REWARD_TIME.Length+GameConfig.ADD)
		{
			i--;
			// With this flag set, UpdateTime stops refreshing the reward countdown.
			IsGetAllTimeReward=true;
		}
		else
			IsGetAllTimeReward=false;
		
		CoinsNum.text = "x"+(GameConfig.TIME_REWARD_LIST[i, (int)GameConfig.TimeReward.Coins, (int)GameConfig.TimeRewardItemKind.Num]-GameConfig.ADD);
		
		EndlessStartSprint.SetActive(false);
		EndlessComboLastTime.SetActive(false);
		EndlessScoreAddition.SetActive(false);
		EndlessRadar.SetActive(false);
		// Only the icon that matches the row's drop kind is shown. A kind outside these four cases
		// leaves all four icons hidden.
		switch((GameConfig.DailyRewardType)GameConfig.TIME_REWARD_LIST[i, (int)GameConfig.TimeReward.DropProps, (int)GameConfig.TimeRewardItemKind.Kind])
		{
			case GameConfig.DailyRewardType.EndlessStartSprints:
				EndlessStartSprint.SetActive(true);
				break;
			case GameConfig.DailyRewardType.EndlessRadars:
				EndlessRadar.SetActive(true);
				break;
			case GameConfig.DailyRewardType.EndlessComboLastTimes:
				EndlessComboLastTime.SetActive(true);
				break;
			case GameConfig.DailyRewardType.EndlessScoreAddition:
				EndlessScoreAddition.SetActive(true);
				break;
		}
		PropsNum.text = "x"+(GameConfig.TIME_REWARD_LIST[i, (int)GameConfig.TimeReward.DropProps, (int)GameConfig.TimeRewardItemKind.Num]-GameConfig.ADD);	
		UpdateTimeReward();
	}
	public void UpdateTime()
	{
		UpdateLotteryFree();
		// The lottery countdown is refreshed on every tick, but the reward countdown only while
		// rewards remain.
		if(!IsGetAllTimeReward)
			UpdateTimeReward();
	}
	public override void Hide () {
		base.Hide();
	}
	

	public override void ShowAnimationEnd ()
	{
		base.ShowAnimationEnd ();
	}
	
	public override void OnClick(GameObject obj)
	{
		if(IsDelay)
			return;
		switch(obj.name)
		{
			case "Close":
				PlayHideAnimation();	
				break;
			case "GetTimeReward":
				GetReward();			
				break;
			case "GoToLottery":
				// Hide runs before the notification, so this popup is closed when the target form
				// opens.
				Hide();
				NorvaDex.Patterns.Facade.Instance.SendNotification((int)GameConfig.Notification.ShowLotteryForm);
				break;
			case "GoToShop":
				Hide();
				NorvaDex.Patterns.Facade.Instance.SendNotification((int)GameConfig.Notification.ShowShopForm);
				break;
		}
	}
	
	private void GetReward()
	{
		// GetTimeReward is only clickable when UpdateTimeReward has enabled its collider, so the
		// current progress row is the one whose countdown has finished.
		int coinsNum = GameConfig.TIME_REWARD_LIST[PlayerData.TimeRewardProgress-GameConfig.ADD, (int)GameConfig.TimeReward.Coins, (int)GameConfig.TimeRewardItemKind.Num]-GameConfig.ADD;
		PlayerData.UpdateCoins(PlayerData.Coins+coinsNum);
		TipsManager.AddTip(TipsManager.TipType.TipCoins,coinsNum);
		MainUIMediator.UpdateTopBar();
			
		int propsNum = GameConfig.TIME_REWARD_LIST[PlayerData.TimeRewardProgress-GameConfig.ADD, (int)GameConfig.TimeReward.DropProps, (int)GameConfig.TimeRewardItemKind.Num]-GameConfig.ADD;
		switch((GameConfig.DailyRewardType)GameConfig.TIME_REWARD_LIST[PlayerData.TimeRewardProgress-GameConfig.ADD, (int)GameConfig.TimeReward.DropProps, (int)GameConfig.TimeRewardItemKind.Kind])
		{
			case GameConfig.DailyRewardType.EndlessStartSprints:
				PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints+propsNum);
				TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, propsNum);
				break;
			case GameConfig.DailyRewardType.EndlessRadars:
				PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars+propsNum);
				TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar,propsNum);
				break;
			case GameConfig.DailyRewardType.EndlessComboLastTimes:
				PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes+propsNum);
				TipsManager.AddTip(TipsManager.TipType.TipEndlessComboLastTime, propsNum);
				break;
			case GameConfig.DailyRewardType.EndlessScoreAddition:
				PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition+propsNum);
				TipsManager.AddTip(TipsManager.TipType.TipEndlessScoreAddition, propsNum);
				break;					
		}
		// After granting the reward, the get point moves to now plus ADD and the interval resets
		// to ADD, so UpdateTimeReward's elapsed time restarts from zero for the next row. Progress
		// then advances, and the form is redrawn from the new row.
		PlayerData.UpdateTimeRewardGetTimePoint((int)(Time.time)+GameConfig.ADD);
		PlayerData.UpdateTimeRewardInterval(GameConfig.ADD);
		PlayerData.UpateteTimeRewardProgress(PlayerData.TimeRewardProgress+1);
		PlayerData.SavaData();
		InitTimeReward();
	}

	public override void HideAnimationeEnd ()
	{
		Hide();
		MainUIMediator.ClosePopupUI(trans);
	}
	
	
	
	public void UpdateTimeReward()
	{
		if(PlayerData.TimeRewardProgress>=GameConfig.TIME_REWARD_TIME.Length+GameConfig.ADD)
		{
			TimeRewardLastTime.text = TimeToString(0);
			GetTimeReward.collider.enabled = false;
			GetTimeReward.color =Color.black;
			return;
		}
		// Remaining seconds equal the row's wait time minus ADD, minus the time elapsed since the
		// get point plus the saved interval. For a wait of 300 after ADD, with 100 elapsed and 50
		// saved, 150 seconds remain and the button stays disabled.
		float lastTime = GameConfig.TIME_REWARD_TIME[PlayerData.TimeRewardProgress-GameConfig.ADD] - GameConfig.ADD - (Time.time - PlayerData.TimeRewardGetTimePoint + PlayerData.TimeRewardInterval);		
		TimeRewardLastTime.text = TimeToString(lastTime>0?(int)lastTime:0);
		// The button enables once one second or less remains, and the label is clamped so it never
		// shows a negative time.
		if(lastTime>1)
		{
			GetTimeReward.collider.enabled = false;
			GetTimeReward.color =Color.black;
		}
		else
		{
			GetTimeReward.collider.enabled = true;
			GetTimeReward.color =Color.white;
		}
	}
	
	public void UpdateLotteryFree()
	{
		if(UILotteryForm.IsFreeLottery)
		{
			FreeLotteryLastTime.text = TimeToString(0);
			GoToLottery.collider.enabled = true;
			GoToLottery.color = Color.white;
			return;
		}
		GoToLottery.collider.enabled = false;
		GoToLottery.color = Color.black;
		// DateTime ticks are 100 nanoseconds, so dividing by 10,000,000 gives whole seconds since
		// LotteryFreeTime. That value is subtracted from 21600.
		long lastTime = 21600L - ((System.DateTime.Now.Ticks-PlayerData.LotteryFreeTime+GameConfig.ADD)/10000000);
		FreeLotteryLastTime.text = TimeToString(lastTime>-1?lastTime:0);
		// The free flag is only set here. The lottery button is enabled on the next tick, when the
		// first branch runs.
		if(lastTime<1)
			UILotteryForm.IsFreeLottery=true;
		else
			UILotteryForm.IsFreeLottery=false;
	}
	
	/// <summary>
	/// This runs only from Show, so the count does not change while the popup stays open.
	/// </summary>
	public void UpdateShop()
	{
		int num = 0;
		for(int i=0;i<6;i++)
		{
			if(UIShopForm.CanItemUpgrade(i))
				num++;			
		}
		CanUpGradeItems.text = num.ToString();
		if(num>0)
		{
			GoToShop.collider.enabled = true;
			GoToShop.color =Color.white;
		}
		else
		{
			GoToShop.collider.enabled = false;
			GoToShop.color =Color.black;
		}
	}
	
	public string TimeToString(long time)
	{
		// Only the hours, minutes and seconds components are printed, so a span of a day or more
		// drops its days. For example, 3725 seconds gives "01:02:05".
		System.TimeSpan ts = new System.TimeSpan(0, 0, (int)time);
		return ts.Hours.ToString("D2")+":"+ts.Minutes.ToString("D2")+":"+ts.Seconds.ToString("D2");
	}
	
	public static void StaticSaveTimeInterval()
	{
		// Elapsed time so far is folded into the interval, and the get point is reset to ADD. In
		// UpdateTimeReward's formula the two ADD terms cancel, so the countdown resumes from the
		// same elapsed total as Time.time grows again.
		PlayerData.UpdateTimeRewardInterval(((int)Time.time-PlayerData.TimeRewardGetTimePoint+PlayerData.TimeRewardInterval+GameConfig.ADD));
		PlayerData.UpdateTimeRewardGetTimePoint(GameConfig.ADD);
		PlayerData.SavaData();
	}
}
