/*
 * Keeps the player's saved progress and settings as static fields mirrored into Unity's
 * PlayerPrefs, so each value lives both in memory and on disk. Init loads every field once,
 * applies the daily and VIP resets, and seeds a new profile on first start. The Update and Set
 * methods change one field and write it straight back under its key. Most numbers are offset by
 * SALT (9527), so a stored 9557 means 30, flags are stored as 9527 or 9528, and level, car, role
 * and pet slots use LEVEL_LOCKED when locked. Tick counts and day numbers are stored as strings,
 * and until Init runs the fields hold the defaults declared below.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;


[UnityEngine.SerializeField]
public class PlayerData
{
	//数据存储的key
	private const string IS_FIRST_START = "is_first_start";
	/// <summary>
	/// PlayerPrefs key names. Array-like values append an index to the key, and levels and cars
	/// append a second index, e.g. "level_data" + 5 + 1 gives "level_data51".
	/// </summary>
	private const string POWER = "power";
	private const string COINS = "coins";
	private const string LEVEL_KEYS = "level_keys";
	private const string IS_INFINITE_POWER= "is_infinite_power";
	private const string IS_SOUND_ON = "is_sound_on";
	private const string IS_MUSIC_ON = "is_music_on";
	private const string ITEMS_UPGRADE_LEVELS = "items_upgrade_levels";
	private const string LEVEL_DATA = "level_data";
	private const string LAST_UPDATE_POWER_TIME = "last_update_power_time";
	private const string POWER_REMAINDER_SECENDS = "power_remainder_secends";
	private const string ROLES_DATA = "roles_data";
	private const string CARS_DATA = "cars_data";
	private const string PETS_DATA = "pets_data";
	private const string LAST_CHOSE_ROLE_ID = "last_chose_role_id";
	private const string LAST_CHOSE_CAR_ID = "last_chose_car_id";
	private const string LAST_CHOSE_PET_ID = "last_chose_pet_id";
	private const string IS_VIP = "is_vip";
	private const string VIP_START_ENDLESS_TIME = "vip_start_endless_time";
	private const string IS_VIP_LOTTERY = "is_vip_lottery";
	private const string LAST_VIP_DAY = "last_vip_day";
	private const string LAST_VIP_REWARD_DAY = "last_vip_reward_day";
	private const string LAST_SIGN_DAY = "last_sign_day";
	private const string DAILY_REWARD_PROGRESS = "daily_reward_progress";
	private const string HLSERVER_LASTSIGNDAY = "hlserver_lastsignday";
	private const string ENDLESS_RADARS = "endless_radars";
	private const string ENDLESS_START_SPRINTS = "endless_start_sprints";
	private const string ENDLESS_COMBO_LAST_TIMES = "endless_combo_last_times";
	private const string ENDLESS_SCORE_ADDITION = "endless_score_addition";
	private const string ENDLESS_BEST_SCORE = "endless_best_score";
	private const string PLAYER_NAME = "player_name";
	private const string IS_BUY_NEW_GUY_GIFT = "is_buy_new_guy_gift";
	private const string STAR_REWARD_LEVEL = "star_reward_level";
	private const string IS_GUIDING = "is_guiding";
	private const string GUIDE_ID = "guide_id";
	private const string RANK_DATA = "rank_data";

	public const string PET_LOTTERY_CARDS = "pet_lottery_cards";

    public const string LOTTERY_FREE_TIME = "lottery_free_time";
    
	public const string TIME_REWARD_LAST_DAY = "time_reward_last_day";

	public const string TIME_REWARD_PROGRESS = "time_reward_progress";

	public const string TIME_REWARD_INTERVAL = "time_reward_interval";

	public const string TIME_REWARD_GET_TIME_POINT = "time_reward_get_time_point";

	public const string DAILY_ACTIVENESS = "daily_activeness";

	public const string CURRENT_ACTIVESS = "current_activess";

	public const string DAILY_MISSION_PROGRESS_ARR = "daily_mission_progress_arr";

	public const string IS_GET_BIG_MAP_GIFT = "is_get_big_map_gift";

	public const string COST_MONEY = "cost_money";

	public const string MAIL_REWARD_JSON = "mail_reward_json";

	public const string BIG_MAP_GIFT_AMOUNT = "big_map_gift_amount";
	//常量数据，用于解密
	public const Int32 SALT = 9527;
	/// <summary>
	/// Flags are stored as ints, VARIATE_TURE for true and VARIATE_FAlSE for false; GetBool and
	/// SetBool do the translation.
	/// </summary>
	public const Int32 VARIATE_FAlSE = 9527;
	public const Int32 VARIATE_TURE = 9528;
	//关卡数据策划
	public const Int32 LEVEL_LOCKED = 9526;
	/// <summary>
	/// LEVEL_UNLOCK equals SALT, and each star state is SALT plus a bit mask of completed missions
	/// read by IsMissionComplete: 9528 is 1 (mission 0), 9530 is 3 (missions 0 and 1), 9532 is 5
	/// (missions 0 and 2), and 9534 is 7 (all three).
	/// </summary>
	public const Int32 LEVEL_UNLOCK = 9527;
	public const Int32 LEVEL_STAR_1 = 9528;
	public const Int32 LEVEL_STAR_2_T2 = 9530;
	public const Int32 LEVEL_STAR_2_T3 = 9532;
	public const Int32 LEVEL_STAR_3 = 9534;
	//关卡数据存储字段
	public const Int32 LEVEL_DATA_STATE = 0;
	/// <summary>
	/// Column indexes into LevelData's second dimension, also appended as the last digit of each
	/// level key.
	/// </summary>
	public const Int32 LEVEL_DATA_SCORE = 1;
	//车辆解锁
	public const Int32 CARS_UNLOCK = 9528;


	/// <summary>
	/// In-memory copies of the saved values. The numeric defaults equal SALT, which is zero once
	/// SALT is removed, and Init replaces them.
	/// </summary>
	public static bool IsFirstStart = false;
	public static int Power = 9527;
	public static int Coins = 9527;
	public static int LevelKeys = 9527;
	public static bool IsInfinitePower = false;
	public static bool IsSoundOn = true;
	public static bool IsMusicOn = true;
	public static int[] ItemsUpgradeLevels = new int[6];
	/// <summary>
	/// Derived from ItemsUpgradeLevels and the GameConfig tables; never read from storage.
	/// </summary>
	public static float[] ItemsAbility = new float[6];
	/// <summary>
	/// Indexed as [level, LEVEL_DATA_STATE or LEVEL_DATA_SCORE] for 30 levels.
	/// </summary>
	public static int[,] LevelData = new int[30,2];
	public static long LastUpdatePowerTime = 9527L;
	public static int PowerRemaindertSecends = 9527;
	public static int[] RolesData = new int[5];
	/// <summary>
	/// Indexed as [car, ability]; slot 0 doubles as the locked marker checked by IsCarLocked.
	/// </summary>
	public static int[,] CarsData = new int[8,3];
	public static int[] PetsData = new int[6];
	public static int LastChoseRoleId = 9527;
	public static int LastChoseCarId = 9527;
	public static int LastChosePetId = 9527;
	public static bool IsVip = false;
	public static int VipStartEndlessTime = 9527;
	public static bool IsVipLottery = false;
	public static double LastVipDay = 9527;
	public static double[] LastVipRewardDay = new double[2];
	public static double LastSignDay = 9527;
	public static int HLServer_LastSignDay = 9527;
	public static int DailyRewardProgress = 9527;	
	public static int EndlessRadars = 9527;	
	public static int EndlessStartSprints = 9527;	
	public static int EndlessComboLastTimes = 9527;	
	public static int EndlessScoreAddition = 9527;	
	public static int EndlessBestScore = 9527;
	public static string PlayerName = null;
	public static bool IsBuyNewGuyGift = false;
	public static int StarRewardLevel = 9527;
	public static bool IsGuiding = true;
	/// <summary>
	/// One shown flag per guide step. A step with no saved value reads as true.
	/// </summary>
	public static bool[] GuideId = new bool[62];
	public static bool IsInit = false;
	public static string RankData = "";
	public static int PetLotteryCards = 9527;
	public static long LotteryFreeTime = 9527L;
	public static double TimeRewardLastDay = 9527;
	public static int TimeRewardProgress = 9527;
	public static int TimeRewardInterval = 9527;
	public static int TimeRewardGetTimePoint = 9527;
	public static int DailyActiveness = 9527;
	public static int CurrentActivess = 9527;
	public static int[] DailyMissionProgressArr = new int[9];
	public static bool IsGetBigMapGift = false;
	public static int BigMapGiftAmount = 9527;
	public static float CostMoney = 9527f;
	/// <summary>
	/// JSON array of pending mail rewards; NONE_MAIL_STR is the exact text of the empty array.
	/// </summary>
	public static string MailRewardJson = "[]";
    private const string NONE_MAIL_STR = "[]";

    /// <summary>
    /// Runs once per process, and later calls return at once. The steps are ordered: stored values
    /// are read first, then the day-based resets, and first-start seeding comes last so it
    /// overwrites what was read.
    /// </summary>
    public static void Init()		//初始化
	{
		if(IsInit) return;
		MainUIMediator.Instance.InitCloud ();
		IsInit = true;
		// GetBool defaults to true, so a profile with no saved key counts as a first start.
		IsFirstStart = GetBool(IS_FIRST_START);
		Power = PlayerPrefs.GetInt(POWER,SALT);
		Coins = PlayerPrefs.GetInt(COINS,SALT);
		LevelKeys = PlayerPrefs.GetInt(LEVEL_KEYS,SALT);
		IsInfinitePower = GetBool(IS_INFINITE_POWER,false);
		// Sound and music default to on when unsaved, and the audio player is synced right after.
		IsSoundOn = GetBool(IS_SOUND_ON);
		IsMusicOn = GetBool(IS_MUSIC_ON);

		AudioPlayer.instance.updateSoundState(IsSoundOn);
		AudioPlayer.instance.updateMusicState(IsMusicOn);
		
		for(int i = 0; i < 6; i++) {
			ItemsUpgradeLevels[i] = PlayerPrefs.GetInt(ITEMS_UPGRADE_LEVELS+i,SALT);
			// e.g. a saved 9530 is level 3, so the ability is 3 * increment + init value;
			// GetItemsAbility later subtracts SALT from this.
			ItemsAbility[i] = (ItemsUpgradeLevels[i] - SALT) * GameConfig.ITEMS_UPGRADE_INCREMENT[i] + GameConfig.ITEMS_INIT_VALUE[i];
		}
	
		for(int i = 0; i < 30; i++)
		{
			// Levels with nothing saved read as LEVEL_LOCKED, and scores read as SALT.
			LevelData[i,LEVEL_DATA_STATE] = PlayerPrefs.GetInt(LEVEL_DATA + i + LEVEL_DATA_STATE,LEVEL_LOCKED);
			LevelData[i,LEVEL_DATA_SCORE] = PlayerPrefs.GetInt(LEVEL_DATA + i + LEVEL_DATA_SCORE,SALT);
			// CurrentLevel ends as the highest level still exactly at LEVEL_UNLOCK, meaning opened
			// with no stars. If there is none, it keeps its previous value.
			if(LevelData[i,LEVEL_DATA_STATE] == LEVEL_UNLOCK ) Player.CurrentLevel = i;
		}
		
		// The stored string already carries SALT, as UpdateLastUpdatePowerTime is given it.
		LastUpdatePowerTime = long.Parse(PlayerPrefs.GetString(LAST_UPDATE_POWER_TIME,SALT.ToString()));
		PowerRemaindertSecends = PlayerPrefs.GetInt(POWER_REMAINDER_SECENDS,SALT);

		// Unsaved cars read LEVEL_LOCKED in every ability slot; TOTAL_CAR and CARS_ABILITY_AMOUNT
		// index into the 8 by 3 array.
		for(int i = 0;i < Global.TOTAL_CAR;i++)
		{
			for(int j = 0;j < GameConfig.CARS_ABILITY_AMOUNT;j++)
			{
				CarsData[i,j] = PlayerPrefs.GetInt(CARS_DATA + i + j,LEVEL_LOCKED);
			}
		}
		LastChoseCarId = PlayerPrefs.GetInt(LAST_CHOSE_CAR_ID,SALT);
		// Chosen ids are stored salted, and Player gets the plain index, e.g. 9529 becomes car 2.
		Player.ChoseCarId = LastChoseCarId - SALT;
		
		for(int i = 0; i < RolesData.Length;i++)
		{
			RolesData[i] = PlayerPrefs.GetInt(ROLES_DATA + i,LEVEL_LOCKED);
		}
		LastChoseRoleId = PlayerPrefs.GetInt(LAST_CHOSE_ROLE_ID,SALT);
		Player.ChoseRoleId = LastChoseRoleId - SALT;
		
		for(int i = 0;i<6;i++)
		{
			PetsData[i] = PlayerPrefs.GetInt(PETS_DATA+i,LEVEL_LOCKED);
		}
		LastChosePetId = PlayerPrefs.GetInt(LAST_CHOSE_PET_ID,SALT);
		Player.ChosePetId = LastChosePetId - SALT;

		IsVip = GetBool(IS_VIP,false);
		// Day values are saved as text and parsed back as doubles; the default is SALT written as
		// text.
		LastVipDay = double.Parse(PlayerPrefs.GetString(LAST_VIP_DAY,SALT.ToString()));
		for(int i = 0; i < LastVipRewardDay.Length; i++) LastVipRewardDay[i] = double.Parse(PlayerPrefs.GetString(LAST_VIP_REWARD_DAY+i,SALT.ToString()));
		LastSignDay = double.Parse(PlayerPrefs.GetString(LAST_SIGN_DAY,SALT.ToString()));
		
		// Ticks of today's midnight give a whole number of days since DateTime's zero tick. Adding
		// SALT puts that on the same scale as the saved days, e.g. day 738000 becomes 747527.
		TimeSpan totaldays = new TimeSpan(System.DateTime.Today.Ticks);
		// The VIP refresh runs only when LastVipDay equals LastSignDay; otherwise
		// VipStartEndlessTime and IsVipLottery keep their static defaults for this run.
		if(IsVip && LastVipDay == LastSignDay)
		{
			// On a later day the daily VIP grants are refilled: two endless start uses (SALT + 2)
			// and the lottery flag. Today is then stamped.
			if(totaldays.TotalDays + SALT > LastVipDay)
			{
				UpdateVipStartEndlessTime(SALT + 2);
				UpdateIsVipLottery(true);
				UpdateLastVipDay(totaldays.TotalDays + SALT);
			}
			else
			{
				// On the same day, whatever is left of today's grants is restored.
				IsVipLottery = GetBool(IS_VIP_LOTTERY,false);
				VipStartEndlessTime = PlayerPrefs.GetInt(VIP_START_ENDLESS_TIME,SALT);
			}
		}
		
		for(int i = 0; i < GuideId.Length; i++) GuideId[i] = GetBool(GUIDE_ID + i);
		if(GuideManager.Instance.CheckGuide(51))
		{
			DTCarsData.Instance.carsData[0].Life = 1;
		}

		DailyRewardProgress = PlayerPrefs.GetInt(DAILY_REWARD_PROGRESS,SALT);
		HLServer_LastSignDay = PlayerPrefs.GetInt(HLSERVER_LASTSIGNDAY,SALT);
		EndlessRadars = PlayerPrefs.GetInt(ENDLESS_RADARS,SALT);
		EndlessComboLastTimes = PlayerPrefs.GetInt(ENDLESS_COMBO_LAST_TIMES,SALT);
		EndlessStartSprints = PlayerPrefs.GetInt(ENDLESS_START_SPRINTS,SALT);
		EndlessScoreAddition = PlayerPrefs.GetInt(ENDLESS_SCORE_ADDITION,SALT);
		EndlessBestScore = PlayerPrefs.GetInt(ENDLESS_BEST_SCORE,SALT);
		PlayerName = PlayerPrefs.GetString(PLAYER_NAME,"");
		IsBuyNewGuyGift = GetBool(IS_BUY_NEW_GUY_GIFT,false);
		// An unsaved star reward level reads as LEVEL_STAR_1 - 2, which is 9526.
		StarRewardLevel = PlayerPrefs.GetInt(STAR_REWARD_LEVEL,LEVEL_STAR_1 - 2);
		IsGuiding = GetBool(IS_GUIDING);
		RankData = PlayerPrefs.GetString(RANK_DATA,"");

		PetLotteryCards = PlayerPrefs.GetInt(PET_LOTTERY_CARDS,SALT);
        LotteryFreeTime = long.Parse(PlayerPrefs.GetString(LOTTERY_FREE_TIME,SALT.ToString()));
        
		TimeRewardLastDay = double.Parse(PlayerPrefs.GetString(TIME_REWARD_LAST_DAY,SALT.ToString()));
		
		DailyActiveness = PlayerPrefs.GetInt(DAILY_ACTIVENESS,SALT);
		CurrentActivess = PlayerPrefs.GetInt(CURRENT_ACTIVESS,SALT);
		
		for(int i = 0; i < DailyMissionProgressArr.Length; i++) DailyMissionProgressArr[i] = PlayerPrefs.GetInt(DAILY_MISSION_PROGRESS_ARR+i,SALT);
		
		IsGetBigMapGift = GetBool(IS_GET_BIG_MAP_GIFT,false);
		BigMapGiftAmount = PlayerPrefs.GetInt(BIG_MAP_GIFT_AMOUNT,SALT);

		// On the first Init of a new day, daily missions, the timed reward and the big map gift
		// are reset and today is stamped. The gift amount becomes LEVEL_STAR_2_T2, which is 3
		// above SALT.
		if(totaldays.TotalDays + SALT > TimeRewardLastDay)
		{
			ResetDailyMission();
			UpdateTimeRewardLastDay(totaldays.TotalDays + SALT);
			UpdateTimeRewardInterval(SALT);
			UpateteTimeRewardProgress(SALT);
			UpdateIsGetBigMapGift(false);
			UpdateBigMapGiftAmount(LEVEL_STAR_2_T2);
		}
		else
		{
			TimeRewardInterval = PlayerPrefs.GetInt(TIME_REWARD_INTERVAL,SALT);
			TimeRewardProgress = PlayerPrefs.GetInt(TIME_REWARD_PROGRESS,SALT);
		}
		// The timed reward point is reset to SALT on every run, not only on a new day.
		UpdateTimeRewardGetTimePoint(SALT);

		// The int SALT becomes the float default here.
		CostMoney = PlayerPrefs.GetFloat (COST_MONEY,SALT);
		MailRewardJson = PlayerPrefs.GetString (MAIL_REWARD_JSON,NONE_MAIL_STR);

		// Only the stored flag is cleared; the static IsFirstStart stays true for the rest of this
		// run.
		if (IsFirstStart)
		{
			SetBool(IS_FIRST_START,false);
			LevelData[0,0] = LEVEL_UNLOCK;
			LevelData[0,1] = SALT;
			Player.CurrentLevel = 0;
			UpdateLevels(0,LEVEL_DATA_STATE,SALT);
			UpdateLevels(0,LEVEL_DATA_SCORE,SALT);
			UpdateLastUpdatePowerTime(DateTime.Now.Ticks + SALT);
			// After SALT is removed the starting values are 30 power, 0 coins and 3 level keys;
			// car 0 and role 0 are unlocked and chosen, and pet index 0 is chosen.
			UpdatePower(SALT+30);
			// Coins already reads SALT here, so the change is 0; UpdateCoins sends that to its
			// else branch and adds 0 to mission 4.
			UpdateCoins(SALT);
			UpdateLevelKeys(LEVEL_STAR_2_T2);
			UnlockCar(0);
			UnlockRole(0);
			UpdateLastChoseRoleId(SALT);
			UpdateLastChoseCarId(SALT);
			UpdateLastChosePetId(SALT);
			SetBool(IS_GUIDING,true);
			// OnResult is declared before it is assigned so the delegate can unsubscribe itself
			// after the first leaderboard event, whether or not the request succeeded.
			Action<bool,string> OnResult = null;
			OnResult = delegate(bool success,string json) {
				if(success)	{	
					// The raw leaderboard JSON is saved as RankData before parsing.
					UpdateRankData(json);
					List<JsonData> data = JsonMapper.ToObject<List<JsonData>> (json);
					// On success this takes the name from field "n" and the best score from field
					// "s" of the first entry, the player's own; the board keeps scores without SALT.
					// An empty list leaves both as they are.
					if(data.Count > 0) {
						SetPlayerName((string)data[0] ["n"]);
						UpdateEndlessBestScore((int)data[0] ["s"] + SALT);
					}
				}
				FacadeListener.OnIvyGetLeaderBoardsEvent -= OnResult;
			};
			FacadeListener.OnIvyGetLeaderBoardsEvent += OnResult; 
			// The handler is subscribed before the request so even an immediate callback reaches
			// it.
			IvyFacade.Instance.RequestIvyLeaderBoardsData("DT_Rank",0,20);
		}

	}

	/// <summary>
	/// The shortcut compares the text to "[]" exactly. Any other text is parsed and its element
	/// count returned.
	/// </summary>
	public static int GetMailRewardCount()
	{
		if(MailRewardJson.Equals(NONE_MAIL_STR))
		{
			return 0;
		}
		JsonData jsonData = JsonMapper.ToObject<JsonData> (MailRewardJson);
		return jsonData.Count;
	}

	public static void AddMailReward(string mailreward)
	{
		// Parses the stored list, appends the parsed reward as one more element, re-serialises and
		// saves; a list of two becomes three.
		JsonData jsonData = JsonMapper.ToObject<JsonData> (MailRewardJson);
		jsonData.Add (JsonMapper.ToObject(mailreward));
		MailRewardJson = JsonMapper.ToJson (jsonData);
		PlayerPrefs.SetString (MAIL_REWARD_JSON,MailRewardJson);
	}
	
	public static void RemoveMailReward(string mailreward)
	{
		// Matching is on serialised text: the first element whose ToJson equals mailreward is
		// removed, so the caller must pass the same text the list produces. No match leaves the
		// contents unchanged, but they are still rewritten.
		List<JsonData> jsonDatas = JsonMapper.ToObject<List<JsonData>> (MailRewardJson);
		for (int i = 0; i < jsonDatas.Count; i++) {
			if(mailreward.Equals(jsonDatas[i].ToJson()))
			{
				jsonDatas.RemoveAt(i);
				break;
			}
		}

		// The remaining elements go into a fresh array built from "[]". An emptied list is saved
		// as exactly NONE_MAIL_STR so the shortcut in GetMailRewardCount applies.
		JsonData jsonData = JsonMapper.ToObject<JsonData> (NONE_MAIL_STR);
		for (int i = 0; i < jsonDatas.Count; i++)
		{
			jsonData.Add(jsonDatas[i]);
		}
		if(jsonDatas.Count == 0)
		{
			MailRewardJson = NONE_MAIL_STR;
		}
		else
		{
			MailRewardJson = JsonMapper.ToJson (jsonData);
		}
		PlayerPrefs.SetString (MAIL_REWARD_JSON,MailRewardJson);
	}

	/// <summary>
	/// Like the other Update methods, this stores the value as given; where a field is salted,
	/// callers pass the salted number.
	/// </summary>
	public static void UpdateCostMoney(float money)
	{
		CostMoney = money;
		PlayerPrefs.SetFloat(COST_MONEY,CostMoney);
	}

	public static void UpdateIsGetBigMapGift(bool isget)
	{
		IsGetBigMapGift = isget;
		SetBool(IS_GET_BIG_MAP_GIFT,IsGetBigMapGift);
	}

	public static void UpdateBigMapGiftAmount(int amount)
	{
		BigMapGiftAmount = amount;
		PlayerPrefs.SetInt(BIG_MAP_GIFT_AMOUNT,BigMapGiftAmount);
	}

	/// <summary>
	/// Writes SALT (zero) into both activeness values and all 9 mission slots, through the setters
	/// so each is saved.
	/// </summary>
	private static void ResetDailyMission()
	{
		UpdateDailyActiveness(SALT);
		UpdateCurrentActiveness(SALT);
		for(int i = 0; i < DailyMissionProgressArr.Length; i++)
		{
			UpdateDailyMissionProgress(i,SALT);
		}
	}

	public static void UpdateDailyMissionProgress(int id,int value)
	{
		// id must be within 0 to 8, the length of DailyMissionProgressArr.
		DailyMissionProgressArr[id] = value;
		PlayerPrefs.SetInt(DAILY_MISSION_PROGRESS_ARR+id,value);
	}

	public static void UpdateCurrentActiveness(int currentactiveness)
	{
		CurrentActivess = currentactiveness;
		PlayerPrefs.SetInt(CURRENT_ACTIVESS,CurrentActivess);
	}
	
	public static void UpdateDailyActiveness(int activeness)
	{
		DailyActiveness = activeness;
		PlayerPrefs.SetInt(DAILY_ACTIVENESS,DailyActiveness);
	}
	
	public static void UpdateTimeRewardGetTimePoint(int time)
	{
		TimeRewardGetTimePoint = time;
		PlayerPrefs.SetInt(TIME_REWARD_GET_TIME_POINT,TimeRewardGetTimePoint);
	}
	
	public static void UpdateTimeRewardInterval(int interval)
	{
		TimeRewardInterval = interval;
		PlayerPrefs.SetInt(TIME_REWARD_INTERVAL,TimeRewardInterval);
	}
	
	public static void UpateteTimeRewardProgress(int progress)
	{
		TimeRewardProgress = progress;
		PlayerPrefs.SetInt(TIME_REWARD_PROGRESS,TimeRewardProgress);
	}
	
	public static void UpdateTimeRewardLastDay(double day)
	{
		TimeRewardLastDay = day;
		// PlayerPrefs has no double or long type, so day and tick values are stored as strings and
		// parsed back in Init.
		PlayerPrefs.SetString(TIME_REWARD_LAST_DAY,TimeRewardLastDay.ToString());
	}

    public static void UpdateLotteryFreeTime(long time)
    {
        LotteryFreeTime = time;
        PlayerPrefs.SetString(LOTTERY_FREE_TIME, LotteryFreeTime.ToString());
    }

	public static void UpdatePetLotteryCards(int cards)
	{
		PetLotteryCards = cards;
		PlayerPrefs.SetInt(PET_LOTTERY_CARDS,PetLotteryCards);
	}
	
	public static void UpdateRankData(string data)
	{
		RankData = data;
		PlayerPrefs.SetString(RANK_DATA,RankData);
	}
	
	public static void UpdateGuideId(int id,bool showed)
	{
		// id must be within 0 to 61.
		GuideId[id] = showed;
		SetBool(GUIDE_ID + id,showed);
	}
	
	public static void UpdateIsGuiding(bool isguiding)
	{
		IsGuiding = isguiding;
		SetBool(IS_GUIDING,IsGuiding);
	}
	
	public static void UpdateLastVipRewardDay(int id,double day)
	{
		// id is 0 or 1.
		LastVipRewardDay[id] = day;
		PlayerPrefs.SetString(LAST_VIP_REWARD_DAY + id,LastVipRewardDay[id].ToString());
	}
	
	public static void UpdateStarRewardLevel(int level)
	{
		StarRewardLevel = level;
		PlayerPrefs.SetInt(STAR_REWARD_LEVEL,StarRewardLevel);
	}

	public static void UpdateVipStartEndlessTime(int times)
	{
		VipStartEndlessTime = times;
		PlayerPrefs.SetInt(VIP_START_ENDLESS_TIME,VipStartEndlessTime);
	}

	public static void UpdateIsVipLottery(bool isVipLottery)
	{
		IsVipLottery = isVipLottery;
		SetBool(IS_VIP_LOTTERY,IsVipLottery);
	}

	private static void UpdateLastVipDay(double TotalDays)
	{
		// Called only from Init's VIP refresh.
		LastVipDay = TotalDays;
		PlayerPrefs.SetString(LAST_VIP_DAY,LastVipDay.ToString());
	}

	public static void UpdateIsBuyNewGuyGift(bool isbuy)
	{
		IsBuyNewGuyGift = isbuy;
		SetBool(IS_BUY_NEW_GUY_GIFT,IsBuyNewGuyGift);
	}
	
	public static void SetPlayerName(string name)
	{
		PlayerName = name;
		PlayerPrefs.SetString(PLAYER_NAME,PlayerName);
	}

	public static void UpdateEndlessBestScore(int score)
	{
		EndlessBestScore = score;
		PlayerPrefs.SetInt(ENDLESS_BEST_SCORE,EndlessBestScore);
	}

	public static void UpdateEndlessScoreAddition(int amount)
	{
		EndlessScoreAddition = amount;
		PlayerPrefs.SetInt(ENDLESS_SCORE_ADDITION,EndlessScoreAddition);
	}
	
	public static void UpdateEndlessStartSprints(int amount )
	{
		EndlessStartSprints = amount;
		PlayerPrefs.SetInt(ENDLESS_START_SPRINTS,EndlessStartSprints);
	}

	public static void UpdateEndlessComboLastTimes(int amount)
	{
		EndlessComboLastTimes = amount;
		PlayerPrefs.SetInt(ENDLESS_COMBO_LAST_TIMES,EndlessComboLastTimes);
	}

	public static void UpdateEndlessRadars(int radars)
	{
		EndlessRadars = radars;
		PlayerPrefs.SetInt(ENDLESS_RADARS,EndlessRadars);
	}

	public static void UpdateHLServerLastSignDay(int hlServerLastSignDay)
	{
		HLServer_LastSignDay = hlServerLastSignDay;
		PlayerPrefs.SetInt(HLSERVER_LASTSIGNDAY,HLServer_LastSignDay);
	}
	
	public static void UpdateLastSignDay(double lastSignDay)
	{
		LastSignDay = lastSignDay;
		PlayerPrefs.SetString(LAST_SIGN_DAY,LastSignDay.ToString());
	}
	
	public static void UpdateDailyRewardProgress(int dailyRewardProgress)
	{
		DailyRewardProgress = dailyRewardProgress;
		PlayerPrefs.SetInt(DAILY_REWARD_PROGRESS,DailyRewardProgress);
	}
	
	public static void UpdateIsVip(bool isVip)
	{
		IsVip = isVip;
		// Besides storing the flag, each call refills VipStartEndlessTime to SALT + 2 and sets
		// IsVipLottery, without stamping LastVipDay.
		UpdateVipStartEndlessTime(SALT + 2);
		UpdateIsVipLottery(true);
		SetBool(IS_VIP,IsVip);
	}
	
	public static void UpdateLastChoseRoleId(int lastChoseRoleId)
	{
		LastChoseRoleId = lastChoseRoleId;
		PlayerPrefs.SetInt(LAST_CHOSE_ROLE_ID,LastChoseRoleId);
	}
	
	public static void UpdateLastChoseCarId(int lastChoseCarId)
	{
		LastChoseCarId = lastChoseCarId;
		PlayerPrefs.SetInt(LAST_CHOSE_CAR_ID,LastChoseCarId);
	}
	
	public static void UpdateLastChosePetId(int lastChosePetId)
	{
		LastChosePetId = lastChosePetId;
		PlayerPrefs.SetInt(LAST_CHOSE_PET_ID,lastChosePetId);
	}

	public static bool IsCarLocked(int carId){
		// Only ability slot 0 is checked; UnlockCar sets every slot to SALT, so an unlocked car
		// reads level 0 in each.
		return CarsData[carId,0] == LEVEL_LOCKED;
	}

	public static bool IsCarUpgradeMax(int carId, DTCarsData.CarsAbility ability)
	{
		// e.g. with MaxLevel 5 the cap is reached once the stored value is at least 9532.
		return CarsData[carId,(int)ability] >= DTCarsData.Instance.carsData[carId].MaxLevel[(int)ability] + SALT;
	}

	public static void UnlockCar(int carId){
		// Unlocking also makes the car the chosen one, both in Player and in storage.
		Player.ChoseCarId = carId;
		UpdateLastChoseCarId(Player.ChoseCarId+SALT);
		for(int i = 0;i<GameConfig.CARS_ABILITY_AMOUNT;i++){
			UpdateCarsData(carId,i,SALT);
		}
	}

	public static int GetUpgradeCarCost(int carId,DTCarsData.CarsAbility ability){
		return DTCarsData.Instance.GetAbbilityUpgradeCost(carId,ability);
	}

	public static int GetCarAbilityLevel(int carId,int ability){
		// Locked cars report 0 rather than LEVEL_LOCKED - SALT, which would be -1.
		return IsCarLocked(carId) ? 0: CarsData[carId,ability] - SALT;
	}

	public static void UpdateCarsData(int carId,int ability,int data){
		CarsData[carId,ability] = data;
		PlayerPrefs.SetInt(CARS_DATA+carId+ability,data);
	}

	public static bool IsRoleLocked(int roleId){
		return RolesData[roleId] == LEVEL_LOCKED;
	}
	
	public static void UnlockRole(int roleId){
		// Unlocking a role also selects it, unlike UnlockPet.
		Player.ChoseRoleId = roleId;
		UpdateLastChoseRoleId(Player.ChoseRoleId+SALT);
		UpdateRolesData(roleId,SALT);
	}
	
	public static void UpdateRolesData(int roleId,int data){
		RolesData[roleId] = data;
		PlayerPrefs.SetInt(ROLES_DATA+roleId,data);
	}

	public static bool IsPetLocked(int petId){
		return PetsData[petId] == LEVEL_LOCKED;
	}
	
	public static void UnlockPet(int petId){
		UpdatePetsData(petId,SALT);
	}

	public static void UpdatePetsData(int petId,int data)
	{
		PetsData[petId] = data;
		PlayerPrefs.SetInt(PETS_DATA+petId,data);
	}
	
	public static void UpdatePowerRemainderSecends(int secends){
		PowerRemaindertSecends = secends;
		PlayerPrefs.SetInt(POWER_REMAINDER_SECENDS,PowerRemaindertSecends);
	}

	public static void UpdateLastUpdatePowerTime(long lastUpdatePowerTime)
	{
		LastUpdatePowerTime = lastUpdatePowerTime;
		PlayerPrefs.SetString(LAST_UPDATE_POWER_TIME,LastUpdatePowerTime.ToString());
	}

	public static bool IsMissionComplete(int levelid,int missionid){
		// A bit test on state - SALT; subtraction binds before >>, which binds before &. e.g.
		// state 9532 gives binary 101, so missions 0 and 2 are complete and mission 1 is not.
		return ((LevelData[levelid,0]-SALT >> missionid & 1) == 1);
	}

	public static int GetAllLevelStars(){
		int result = 0;
		for(int i = 0; i < 30;i++) {
			// Summing stops at the first locked level: states 9534, 9528, 9526, 9534 give 3 + 1 =
			// 4, and the fourth level is not counted.
			if(IsLevelLocked(i)) break;
			result += GetLevelStars(i);
		}
		return result;
	}

	public static int GetLevelStars(int levelid)
	{
		switch(LevelData[levelid,LEVEL_DATA_STATE])
		{
		case LEVEL_STAR_1: return 1;
		case LEVEL_STAR_2_T2: 
	    case LEVEL_STAR_2_T3: return 2;
		case LEVEL_STAR_3: return 3;
		// Both LEVEL_UNLOCK (opened, no stars) and LEVEL_LOCKED land here as 0.
		default: return 0;
		}
	}

	///dataType 0 for state,1 for score
	public static void UpdateLevels(int levelid,int datatype,int data)
	{
		LevelData[levelid,datatype] = data;
		// e.g. the score of level 12 goes under "level_data121".
		PlayerPrefs.SetInt(LEVEL_DATA + levelid + datatype,data);
	}

	public static bool IsLevelLocked(int levelid)
	{
		return LevelData[levelid,LEVEL_DATA_STATE] == LEVEL_LOCKED;
	}

	public static void UpdateItemsUpgradeLevel(int itemId,int level)
	{
		ItemsUpgradeLevels[itemId] = level;
		PlayerPrefs.SetInt(ITEMS_UPGRADE_LEVELS+itemId,level);
		// The same formula Init uses, kept in step with the new level.
		ItemsAbility[itemId] = (level - SALT) * GameConfig.ITEMS_UPGRADE_INCREMENT[itemId] + GameConfig.ITEMS_INIT_VALUE[itemId];
	}

	public static bool IsItemUpgradeMax(int itemId)
	{
		// Plain level 8 is the cap.
		return GetItemsUpgradelevel(itemId) == 8;
	}

	public static int GetItemsUpgradelevel(int itemId)
	{
		return ItemsUpgradeLevels[itemId] - SALT;
	}

	public static float GetItemsAbility(int itemId)
	{
		return ItemsAbility[itemId] - SALT;
	}
	
	public static int GetItemsUpgradeCost(int itemId)
	{
		// The row is the current plain level. Column 1 holds the salted cost and column 0 the cost
		// type, which is returned unchanged below.
		return GameConfig.UPGRADE_ITEMS_COST[ItemsUpgradeLevels[itemId] - SALT,1] - SALT;
	}

	public static int GetItemsUpgradeCostType(int itemId)
	{
		return GameConfig.UPGRADE_ITEMS_COST[ItemsUpgradeLevels[itemId] - SALT,0];
	}

	public static void UpdateIsSoundOn(bool issoundon)  
	{
		IsSoundOn = issoundon;
		// The audio state is applied before the flag is saved.
		AudioPlayer.instance.updateSoundState(IsSoundOn);
		SetBool(IS_SOUND_ON,IsSoundOn);
	}
	
	public static void UpdateIsMusicOn(bool ismusicon)
	{
		IsMusicOn = ismusicon;
		AudioPlayer.instance.updateMusicState(IsMusicOn);
		SetBool(IS_MUSIC_ON,IsMusicOn);
	}

	public static void UpdateIsInfinitePower(bool isInfinitePower) 
	{
		IsInfinitePower = isInfinitePower;
		SetBool(IS_INFINITE_POWER,IsInfinitePower);
	}

	public static bool IsCoinsEnough(int needcoins)
	{
		// needcoins is unsalted, unlike the value UpdateCoins takes.
		return (Coins - SALT) >= needcoins;
	}

	public static void UpdatePower(int power)
	{
		Power = power;
		// A negative balance is only logged; the value is still stored.
		if(Power - SALT < 0)
		{
			Debug.LogError("Life Error!");
		}
		PlayerPrefs.SetInt(POWER,Power);
	}

	public static void UpdateCoins(int coins)
	{
		// Both values are salted, so SALT cancels out. A gain adds to mission 1, and anything
		// else, including zero, adds the amount spent to mission 4; e.g. going from 9627 to 9577
		// adds 50 to mission 4.
		int change = coins - Coins;
		if(change > 0)
		{
			DailyMissionManager.Instance.UpdateMission(1,DailyMissionProgressArr[1] + change,1f);
		}
		else
		{
			DailyMissionManager.Instance.UpdateMission(4,DailyMissionProgressArr[4] - change,1f);
		}

		Coins = coins;
		PlayerPrefs.SetInt(COINS,coins);
	}

	public static void UpdateLevelKeys(int keys)
	{
		LevelKeys = keys;
		PlayerPrefs.SetInt(LEVEL_KEYS,LevelKeys);
	}

	private static bool GetBool(string key,bool isTrue = true)
	{
		// A missing key returns the default flag, which is true unless isTrue is false.
		return PlayerPrefs.GetInt(key,isTrue ? VARIATE_TURE : VARIATE_FAlSE) == VARIATE_TURE;
	}
	
	private static void SetBool(string key, bool b)
	{
		PlayerPrefs.SetInt(key,b ? VARIATE_TURE : VARIATE_FAlSE);
	}

	public static void ClearData()
	{
		// DeleteAll removes every PlayerPrefs key. The static fields and IsInit keep their current
		// values.
		PlayerPrefs.DeleteAll();
	}

	public static void SavaData()
	{
		// Writes pending PlayerPrefs changes to disk.
		PlayerPrefs.Save();
	}
}
