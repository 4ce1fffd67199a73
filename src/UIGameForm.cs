/*
 * Runs the in-race HUD for one game session. Start caches the child widgets once and Init resets
 * every counter and panel. Update then runs a start or resume countdown before it times live play.
 * Gameplay code calls the public Update* methods through the static Instance. Each one changes a
 * counter, redraws its widget and, when the pass mission tracks that counter, calls UpdateMission,
 * which turns progress into bar fill and flying stars. Counters hold their real value plus 9527,
 * so 9527 means zero. End-of-run paths pause the game and send notifications through the Facade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Prime31.GoKitLite;
using GoKitLiteEasing;
using NorvaDex.Patterns;

public class UIGameForm : BaseUI
{
	/// <summary>
	/// Start sets this so gameplay code can reach the live HUD. IsGamePause is static and shared.
	/// It stays true until a countdown ends or ResumeGame runs.
	/// </summary>
	public static UIGameForm Instance = null;
	public static bool IsGamePause = false;
	private static Vector3 COMBO_SCORE_TWEEN_POS = new Vector3(0, 1.2f, 0);
	private static Vector3 COMBO_SCORE_START_POS = new Vector3(0, 1f, 0);
	/// <summary>
	/// Each counter below holds its real value plus 9527. Init resets them to 9527, and every
	/// reader subtracts 9527 before showing or comparing a value.
	/// </summary>
	[HideInInspector]
	public int GameLife = 9527;
	[HideInInspector]
	public int GameScore = 9527;
	[HideInInspector]
	public float GameTime = 9527;
	[HideInInspector]
	public int DestroyCar = 9527;
	[HideInInspector]
	public int BrushPast = 9527;
	[HideInInspector]
	public int Stunt = 9527;
	[HideInInspector]
	public int Combo = 9527;
    [HideInInspector]
    public int MaxCombo = 9527;
    [HideInInspector]
    public int _MaxCombo = 9527;
    [HideInInspector]
    public int UseNo2Time = 9527;
    [HideInInspector]
    public int GameCoins = 9527;
    [HideInInspector]
    public int CollectMedals = 9527;
    [HideInInspector]
    public int CollectKeys = 9527;
    [HideInInspector]
    public int PropRaceRank = 9527;
    [HideInInspector]
    public float GasProgress = 9527;
	/// <summary>
	/// Init sets this to the car's gas ability plus 9527. The bar fill is (GasProgress - 9527) /
	/// (MaxGasProgress - 9527).
	/// </summary>
	[HideInInspector]
	public float MaxGasProgress = 9627;  
	[HideInInspector]
	public bool KillBoss;
	[HideInInspector]
	public bool CatchEnemy;
	[HideInInspector]
	public bool IsRevived;
    [HideInInspector]
    public int ItemBoxAmount;
    [HideInInspector]
    public Vector3 CoinPos;

	/// <summary>
	/// True while a guide step is showing. Update's live branch and OnApplicationPause both wait
	/// until the OK button or HideGuide clears it.
	/// </summary>
	private bool IsShowGuide;
    
    Camera GameUICamera;
    public enum ComboType { DestroyCar, BrushPast, Stunt, };
	LevelMission PassLevelMission;
	/// <summary>
	/// Five life icons. InitLife shows as many as the current life count, starting from index 0.
	/// </summary>
	SpineControler[] LifeList;

	UILabel ScoreNum;	
    UILabel CoinsNum;
	UISprite GasProgressBar;
	UISprite TargetBar;
	UILabel TimeLabel;
	SpineControler SpineAnimationControler;
    private UISprite[] Stars = new UISprite[3];
    /// <summary>
    /// Each star's threshold as a fraction of the third mission's target. The same fraction sets
    /// the star's height on TargetBar.
    /// </summary>
    private float[] StarsActiveValue = new float[3];

	Vector3 ReadySpinePos = new Vector3(0, 150f, 0);
	Vector3 SprintSpinePos = new Vector3(0.0f, 260, 0);
	Vector3 BrushPastSpinePos = new Vector3(160, 50, 0);

	/// <summary>
	/// Whole seconds already counted in the current countdown. A new ready frame can play each time
	/// the floor of TempTime passes this value.
	/// </summary>
	int CountDownTime;
	/// <summary>
	/// The start countdown lasts this many seconds. A resume countdown ends once TempTime passes
	/// PAUSE_COUNT_DOWN_TIME, and because it starts at 1 it lasts about three seconds.
	/// </summary>
	const int COUNT_DOWN_TIME = 5;
	const int PAUSE_COUNT_DOWN_TIME= 4;
	float TempTime;
    /// <summary>
    /// True while a countdown runs. IsPauseCount marks it as a resume countdown rather than the
    /// start one.
    /// </summary>
    bool IsCount = true;
	bool IsPauseCount;
	/// <summary>
	/// Set when a gas sprint starts and cleared when any pooled spine animation completes.
	/// Brush-past effects are skipped while it is set.
	/// </summary>
	bool IsSprint;
	/// <summary>
	/// The current run of consecutive brush-pasts plus 9527. It is used only to choose the
	/// brush-past animation.
	/// </summary>
	int _BrushPast = 9527;
	/// <summary>
	/// Pool of spine effect players. The scene player is the first entry, and clones are added when
	/// every entry is busy.
	/// </summary>
	List<SpineControler> SpineList = new List<SpineControler>();

	float BossHpPer;
    /// <summary>
    /// The star rate from the previous CheckStars call. Keeping it lets each star fire only on the
    /// call that crosses its threshold.
    /// </summary>
    float LastTargetProgress;
    float TargetBarHight;

	UILabel NpcCarDistance;
	Transform NpcCarDistanceTrans;

	AnimatorControler TargetTips;
	UISprite TargetIcon;
	UILabel TargetDescribe;

	Transform TargetTrans;
	UISprite TargetSprite;

    /// <summary>
    /// When IsPetCutdowmTime is set, Update counts TempPetSkillTime up and casts the pet skill each
    /// time it passes PetSkillTime seconds.
    /// </summary>
    bool IsPetCutdowmTime;
    int PetSkillTime;
    float TempPetSkillTime;
    /// <summary>
    /// Set for a ReviveFree pet. The next death revives at once and Revive clears the flag, so it
    /// works once per session.
    /// </summary>
    bool IsPetSkill_RevivedFree;

    Transform PetSkillTrans;
    AnimatorControler PetSkilllAC;
    UILabel PetName;

    Transform MysteryBox;
    UILabel MysteryBoxNum;

    Transform MysteryBoxTip;
    UILabel MysteryBoxTipInfo;

    Transform Box;

    Transform EndlessDistance;
    AnimatorControler EndlessDistanceAC;
    UILabel EndlessDistanceLabel;

	/// <summary>
	/// Three timer slots for active items. ItemLastTimeIndex maps each of six item types to the
	/// slot showing it, or to -1 when it has none.
	/// </summary>
	Transform[] ItemLastTimeTransList = new Transform[3];
	UISprite[] ItemLastTimeSpriteList = new UISprite[3];
	UISprite[] ItemLastTimeIconSpriteList = new UISprite[3];
	UILabel[] ItemLastTimeLabelList = new UILabel[3];
	int[] ItemLastTimeIndex = new int[6];

	/// <summary>
	/// Id of the running gas bar tween. UpdateGas stops it before it starts a new tween or sets the
	/// fill directly.
	/// </summary>
	int tweenId = -1;

    //Endless Item
    Transform EndlessItems;
    UISprite EndlessRadar;
    UISprite EndlessStartSprit;
    UISprite EndlessScoreAddition;
    UISprite EndlessComboLastTime;
    //Prop  Race
    Transform PropMatchBtn;
    GameObject Prop_UFO;
    GameObject Prop_Banana;
    GameObject Prop_Sheild;
    GameObject Prop_Speed;
    GameObject Prop_Missile;
    //Test Drive
    GameObject TestDriveButt;
    GameObject TestDriveInfo;
    UILabel TestDriveCarInfo;
    /// <summary>
    /// The label text as found in the scene. Keeping it means ShowTestDriveInfo always builds from
    /// the untouched template, not from a label already filled in.
    /// </summary>
    string TestDriveCarText;
    UILabel TestDriveTime;
	/// <summary>
	/// Registers the mediator and sets IsGamePause so nothing moves before Init decides whether a
	/// countdown runs. The child lookups happen only while trans is null, so the hierarchy is
	/// walked once; Init runs on every Start.
	/// </summary>
	private void Start(){
        Instance = this;
        IsGamePause = true;
		
		Facade.Instance.RegisterMediator(new GameUIMediator());
        if (trans == null)
        {
            // Every widget is found by its path in the scene. Renaming or moving a child breaks
            // the matching Find here.
            GameUICamera=GameObject.Find("GameUI/UICamera").GetComponent<Camera>();

			Transform lifeRoot=null;
            trans = this.transform;
            LifeList = new SpineControler[5];
            lifeRoot = trans.Find("Life");
            for (int i = 0; i < LifeList.Length; i++)
            {
                LifeList[i] = lifeRoot.Find("Life" + (i + 1)).GetComponent<SpineControler>();
				LifeList[i].SpineAnimation.state.Complete += LifeAnimationEnd;
            }

            ScoreNum = trans.Find("ScoreNum").GetComponent<UILabel>();
            CoinsNum = trans.Find("Coin/CoinsNum").GetComponent<UILabel>();
            CoinPos = trans.Find("Coin").localPosition;
			GasProgressBar=trans.Find("GasProgressBar").GetComponent<UISprite>();
			TimeLabel=trans.Find("TimeLabel").GetComponent<UILabel>();
			TargetBar=trans.Find("TargetBar").GetComponent<UISprite>();
			SpineAnimationControler=trans.Find("SpineAnimation").GetComponent<SpineControler>();
			// The scene spine player gets the shared completion handler. Clones subscribe again in
			// CreateSpineAnimation.
			SpineAnimationControler.SpineAnimation.state.Complete += SpineAnimationComplete;

			for (int i = 0; i < Stars.Length; i++) {
				Stars[i]=TargetBar.transform.Find("Star"+(i+1)).GetComponent<UISprite>();
			}

			NpcCarDistanceTrans=trans.Find("NpcCarDistance");
			NpcCarDistance=NpcCarDistanceTrans.Find("NpcCarDistance").GetComponent<UILabel>();

			TargetTips=trans.Find("TargetTips").GetComponent<AnimatorControler>();
			TargetIcon=trans.Find("TargetTips/TargetIcon").GetComponent<UISprite>();
			TargetDescribe=trans.Find("TargetTips/TargetDescribe").GetComponent<UILabel>();

			TargetTrans=trans.Find("Target");
			TargetSprite=TargetTrans.GetComponent<UISprite>();

			for (int i=0;i<ItemLastTimeTransList.Length;i++){
				ItemLastTimeTransList[i]=trans.Find("Item/ItemLastTime"+(i+1));
				ItemLastTimeSpriteList[i]=ItemLastTimeTransList[i].GetComponent<UISprite>();
				ItemLastTimeIconSpriteList[i]=ItemLastTimeTransList[i].Find("Icon").GetComponent<UISprite>();
				ItemLastTimeLabelList[i]=ItemLastTimeTransList[i].Find("PropsTimeLeft").GetComponent<UILabel>();
			}

            PetSkillTrans = trans.Find("PetSkill");
            PetSkilllAC = PetSkillTrans.Find("ReadyBG").GetComponent<AnimatorControler>();
            PetName = PetSkillTrans.Find("ReadyBG/Label").GetComponent<UILabel>();
			
            MysteryBox = trans.Find("MysteryBox");
            MysteryBoxNum = MysteryBox.Find("MysteryBoxNum").GetComponent<UILabel>();

            MysteryBoxTip = trans.Find("MysteryBoxTip");
            MysteryBoxTipInfo = MysteryBoxTip.Find("Info").GetComponent<UILabel>();

            Box = trans.Find("Box");

            EndlessDistance = trans.Find("EndlessDistance");
            EndlessDistanceAC  = EndlessDistance.GetComponent<AnimatorControler>();
            EndlessDistanceLabel = EndlessDistance.Find("Distance").GetComponent<UILabel>();

            EndlessItems= trans.Find("EndlessItems");
            EndlessRadar= EndlessItems.Find("EndlessRadar").GetComponent<UISprite>();
            EndlessStartSprit= EndlessItems.Find("EndlessStartSprit").GetComponent<UISprite>();
            EndlessScoreAddition= EndlessItems.Find("EndlessScoreAddition").GetComponent<UISprite>();
            EndlessComboLastTime= EndlessItems.Find("EndlessComboLastTime").GetComponent<UISprite>();


            PropMatchBtn = trans.Find("PropMatchBtn");
            Prop_UFO = PropMatchBtn.Find("UFO").gameObject;
            Prop_Speed = PropMatchBtn.Find("Speed").gameObject;
            Prop_Sheild = PropMatchBtn.Find("Sheild").gameObject;
            Prop_Banana = PropMatchBtn.Find("Banana").gameObject;
            Prop_Missile = PropMatchBtn.Find("Missile").gameObject;
            TestDriveButt = trans.Find("TestDrive").gameObject;
            TestDriveInfo = trans.Find("TestDriveInfo").gameObject;
            TestDriveCarInfo = trans.Find("TestDriveInfo/LevelInfo").GetComponent<UILabel>();
            TestDriveCarText = TestDriveCarInfo.text;
            TestDriveTime = trans.Find("TestDriveInfo/EndLessTime").GetComponent<UILabel>();
        }
        Init();
	}
    #region Spine
	/// <summary>
	/// Hides the scene player and adds it as the first pool entry. An inactive entry counts as
	/// free.
	/// </summary>
	void InitSpineList(){
		SpineAnimationControler.gameObject.SetActive(false);
		SpineList.Add(SpineAnimationControler);
	}

    /// <summary>
    /// Returns the first inactive pooled player and clones a new one only when all are active.
    /// Callers must activate what they get, because being active is what marks it busy.
    /// </summary>
    SpineControler GetSpineAnimation()
    {
        for (int i = 0; i < SpineList.Count; i++)
        {
            if (!SpineList[i].gameObject.activeSelf)
                return SpineList[i];

        }
        return CreateSpineAnimation();
    }
    SpineControler CreateSpineAnimation()
    {
        SpineControler clone = (SpineControler)Instantiate(SpineAnimationControler);
		clone.SpineAnimation.Reset();
		// Removing the handler before adding it means a subscription carried over by cloning is
		// not doubled.
		clone.SpineAnimation.state.Complete -= SpineAnimationComplete;
		clone.SpineAnimation.state.Complete += SpineAnimationComplete;

		// Assigning parent keeps the world transform, so the template's local scale is copied back
		// to match it.
		clone.transform.parent=trans;
		clone.transform.localScale=SpineAnimationControler.transform.localScale;
        SpineList.Add(clone);
        return clone;
    }
    /// <summary>
    /// time picks the entry of GameConfig.SPINE_READY_GO. Update passes CountDownTime - 1, so
    /// second 1 plays entry 0.
    /// </summary>
    void PlayReadyAnimation(int time)
    {
        SpineControler spine= GetSpineAnimation();
        spine.gameObject.SetActive(true);
        spine.transform.localPosition = ReadySpinePos;
        spine.GetComponent<SpineControler>().Play(0, GameConfig.SPINE_READY_GO[time], false);
    }

    void PlaySprintAnimation()
    {
        SpineControler spine=GetSpineAnimation();
        spine.gameObject.SetActive(true);
        spine.transform.localPosition = SprintSpinePos;
		// Resetting the slots to the setup pose clears whatever a reused player showed last.
		spine.SpineAnimation.skeleton.SetSlotsToSetupPose();
        spine.GetComponent<SpineControler>().Play(0, GameConfig.SPINE_INVINCIBLE_SPRINT[Player.ChoseCarId], false);
    }

    /// <summary>
    /// Skipped during a sprint, since IsSprint stays set until some spine animation completes.
    /// </summary>
    void PlayBrushPastAnimation(Vector3 postion)
    {
        if (IsSprint)
            return;

        SpineControler spine = GetSpineAnimation();
        spine.gameObject.SetActive(true);
        spine.transform.localPosition = BrushPastSpinePos;
		spine.SpineAnimation.skeleton.SetSlotsToSetupPose();
        // The index is the brush-past streak minus one. For example, a streak of 2 (_BrushPast
        // 9529) plays entry 1. Once the streak reaches the array length, entry 4 repeats.
        if (_BrushPast - 9527 < GameConfig.SPINE_BRUSH_PAST.Length)
            spine.GetComponent<SpineControler>().Play(0, GameConfig.SPINE_BRUSH_PAST[_BrushPast - 9527-1], false);
        else
            spine.GetComponent<SpineControler>().Play(0, GameConfig.SPINE_BRUSH_PAST[4], false);

    }
    /// <summary>
    /// Runs when any pooled player completes. It returns the first player whose state reports
    /// IsCompelet to the pool by resetting it, resubscribing and hiding it. It clears IsSprint on
    /// every completion.
    /// </summary>
    void SpineAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        for (int i = 0; i < SpineList.Count; i++)
        {
            if (SpineList[i].SpineAnimation.state.IsCompelet)
            {
                SpineList[i].SpineAnimation.Reset();
                SpineList[i].SpineAnimation.state.Complete -= SpineAnimationComplete;
                SpineList[i].SpineAnimation.state.Complete += SpineAnimationComplete;
                SpineList[i].gameObject.SetActive(false);
                break;
            }
        }
        IsSprint = false;
    }

    /// <summary>
    /// Shows a special effect over a world point. pos goes through ConvertPosition into UI camera
    /// space, and type indexes GameConfig.SPINE_SPECIAL.
    /// </summary>
    public void PlaySpine(GameConfig.GameSpineType type,Vector3 pos)
    {
        SpineControler spine = GetSpineAnimation();
        spine.gameObject.SetActive(true);
        spine.transform.position = ConvertPosition(pos);
        spine.SpineAnimation.skeleton.SetSlotsToSetupPose();
        spine.GetComponent<SpineControler>().Play(0, GameConfig.SPINE_SPECIAL[(int)type], false);
    }
	/// <summary>
	/// Projects the world point to the screen with the game camera, drops the depth, then maps it
	/// back through the UI camera so the HUD item sits over the object.
	/// </summary>
	Vector3 ConvertPosition(Vector3 postion){
		Vector3 screenPos = Game.mainCam.WorldToScreenPoint(postion);
		screenPos.z=0;        
        return GameUICamera.ScreenToWorldPoint(screenPos);
	}
    #endregion

    /// <summary>
    /// Resets the counters to 9527 and rebuilds the panels. UpdateScore and UpdateCoins run before
    /// InitUI sets the mission, which is why they null-check PassLevelMission.
    /// </summary>
    void Init()
    {
        InitSpineList();

        // During a guide, no countdown runs and the game is not paused. Otherwise the game stays
        // paused until the start countdown ends.
        IsGamePause=IsCount = !PlayerData.IsGuiding;
        IsPauseCount = IsRevived = IsSprint = false;
        TempTime =CountDownTime = 0;
        GasProgress=GameTime = ItemBoxAmount = 9527;
        // For example, a car with Life 3 gets GameLife 9530, and InitLife then shows icons 0 to 2.
        GameLife = DTCarsData.Instance.carsData[Player.ChoseCarId].Life+9527;
        CollectKeys=CollectMedals=GameCoins=UseNo2Time=_MaxCombo =MaxCombo= Combo = Stunt = BrushPast = DestroyCar = GameScore = 9527;
        IsShowGuide = CatchEnemy = KillBoss = false;
        MaxGasProgress = DTCarsData.Instance.GetAbility(Player.ChoseCarId, DTCarsData.CarsAbility.Gas)+9527;

        UpdateScore(0);
        UpdateCoins(0);
        InitUI();
        InitPetSkill();
        MysteryBox.gameObject.SetActive(false);
        MysteryBoxNum.text = "0";
        HideProp();
    }

    /// <summary>
    /// A locked pet sets nothing. Four timed skills get a cast interval from PSLevelValue at the
    /// pet's stored level minus 9527. MoreGas passes that value divided by 100 to setPetNitro, so
    /// 20 becomes 0.2. ReviveFree arms one free revive.
    /// </summary>
    void InitPetSkill()
    {
        if (PlayerData.IsPetLocked(Player.ChosePetId))
            return;

        switch (PetsData.Instance.AllPetsData[Player.ChosePetId].Skill)
        {
            case PetsData.PetSkill.Magnet:
            case PetsData.PetSkill.DoubleRward:
            case PetsData.PetSkill.Sheild:
            case PetsData.PetSkill.Sprit:
                IsPetCutdowmTime = true;
                PetSkillTime = PetsData.Instance.AllPetsData[Player.ChosePetId].PSLevelValue[PlayerData.PetsData[Player.ChosePetId] - 9527];
                TempPetSkillTime = 0;
                break;
            case PetsData.PetSkill.MoreGas:
                Game.instance.setPetNitro((float)PetsData.Instance.AllPetsData[Player.ChosePetId].PSLevelValue[PlayerData.PetsData[Player.ChosePetId] - 9527] / 100);
                break;
            case PetsData.PetSkill.ReviveFree:
                IsPetSkill_RevivedFree = true;
                break;
        }
    }

	/// <summary>
	/// Mission 0 is the pass mission shown in the target widgets. A timed mission gets the
	/// countdown label and no stars, and a Time mission also hides the bar. An untimed mission
	/// places three stars at their thresholds.
	/// </summary>
	void InitTartet(){
		
		PassLevelMission=LevelMissionManager.GetInstace().GetCurrentMission(0);
		TargetSprite.spriteName=TargetIcon.spriteName=LevelMission.MISSION_TYPE_SPRITE_NAME[((int)PassLevelMission.Type)];
		TargetDescribe.text="目标："+PassLevelMission.Describe;
		TargetBar.fillAmount=0;
        TargetBarHight = TargetBar.localSize.y;

		if(PassLevelMission.LimitTime>0){
			TargetBar.gameObject.SetActive(PassLevelMission.Type!=LevelMission.MissionType.Time);
			TimeLabel.text="倒计时："+PassLevelMission.LimitTime+"秒";
			for (int i = 0; i < Stars.Length; i++) {
				Stars[i].gameObject.SetActive(false);
			}
			TimeLabel.gameObject.SetActive(true);
		}else{
			TimeLabel.gameObject.SetActive(false);

            int TarNum = LevelMissionManager.GetInstace().GetCurrentMission(2).Target;
            Vector3 postion = Vector3.zero;

            for (int i = 0; i < Stars.Length; i++) {
				Stars[i].color=Color.black;
                // The formula measures from the bar's centre. For example, targets 100, 200 and
                // 400 on a bar 400 high give thresholds 0.25, 0.5 and 1.0, placed at y -100, 0 and
                // 200.
                StarsActiveValue[i] =(float) LevelMissionManager.GetInstace().GetCurrentMission(i).Target/ TarNum;
                postion.y = StarsActiveValue[i] * TargetBarHight - (TargetBarHight / 2);
                Stars[i].transform.localPosition = postion;
			}
		}

        if (PassLevelMission.Type == LevelMission.MissionType.PropRace)
        {
            // These widgets are destroyed rather than hidden, so they do not return in this
            // session.
            Destroy(TimeLabel.gameObject);
            Destroy(TargetBar.gameObject);
            Destroy(TargetTrans.gameObject);
        }
		UpdateMission();
	}

    public void ShowFailed()
    {
        PauseGame();
        Facade.Instance.SendNotification(GameNotice.SHOW_FAIL);
    }

    /// <summary>
    /// Converts raw progress into a rate from 0 to 1 against the third mission's target and returns
    /// it as the bar fill. A star fires when the last rate was below its threshold and the new rate
    /// reaches it. For example, with thresholds 0.25, 0.5 and 1.0, going from 0.2 to 0.6 fires the
    /// first two. Thresholds left at 0, as in timed missions, never pass the strict test.
    /// </summary>
    float CheckStars(float progress)
    {
        float rate = Mathf.Clamp01(progress / LevelMissionManager.GetInstace().GetCurrentMission(2).Target);
        for (int j = 0; j < StarsActiveValue.Length; j++)
        {
            if (LastTargetProgress < StarsActiveValue[j] && rate >= StarsActiveValue[j])
            {
                UISprite Star = Instantiate(Stars[j]) as UISprite;
                Star.color = Color.white;

                Transform starTrans = Star.transform;
                starTrans.parent = TargetBar.transform;
                starTrans.localScale =Stars[j].transform.localScale;
                // The copy starts at this fixed spot and flies to its star in 0.7 seconds. Only
                // after the flight is the real star lit and the tip added.
                starTrans.localPosition = new Vector3(307, -206, 0);

                // Copied into a local so the lambda captures this star's index rather than the
                // shared loop variable.
                int starIndex = j;
                GoKitLite.instance.localPositionTo(starTrans, 0.7f, Stars[j].transform.localPosition, 0, GoKitLiteEasing.Linear.EaseNone).setCompletionHandler((a) => {
                    Stars[starIndex].color = Color.white;
                    if (Star != null)
                    {
                        Destroy(Star.gameObject);
                        TipsManager.AddTip(LevelMissionManager.GetInstace().GetCurrentMission(starIndex).Describe + "已达成");
                    }
                });
            }
        }
        LastTargetProgress = rate;
        return rate;
    }
	/// <summary>
	/// Chooses the measure for the pass mission type and sets the bar fill through CheckStars.
	/// Distance, KillBoss and CatchEnemy also set Game.levelComplete once mission 0 is done.
	/// KillBoss fills straight from BossHpPer with no stars, and Time changes nothing here.
	/// </summary>
	public void UpdateMission(){
		switch(PassLevelMission.Type){

			case LevelMission.MissionType.Score:
                TargetBar.fillAmount = CheckStars(GameScore - 9527);
				break;
			case LevelMission.MissionType.Time:
				if(LevelMissionManager.GetInstace().IsCurrentMissionComplete(0))
					return;
				break;
			case LevelMission.MissionType.Distance:
            TargetBar.fillAmount = CheckStars(Game.distance+PlayerCar.curSplineDis);

				if (LevelMissionManager.GetInstace().IsCurrentMissionComplete (0)) {
					Game.levelComplete=true;
				}
				break;
			case LevelMission.MissionType.DestroyCarNum:
                TargetBar.fillAmount = CheckStars(DestroyCar - 9527);
				break;
			case LevelMission.MissionType.BrushPastNum:
                TargetBar.fillAmount = CheckStars(BrushPast - 9527);
				break;
			case LevelMission.MissionType.StuntNum:
                TargetBar.fillAmount = CheckStars(Stunt - 9527);
				break;
			case LevelMission.MissionType.ComboNum:
                TargetBar.fillAmount = CheckStars(Combo - 9527);
				break;
			case LevelMission.MissionType.MaxComboNum:
                TargetBar.fillAmount = CheckStars(MaxCombo - 9527);
				break;
            case LevelMission.MissionType.KillBoss:
                if (LevelMissionManager.GetInstace().IsCurrentMissionComplete(0))
                {
                    Game.levelComplete = true;
                }
                TargetBar.fillAmount=Mathf.Clamp01(BossHpPer);
				break;
            case LevelMission.MissionType.CollectCoins:
                TargetBar.fillAmount = CheckStars(GameCoins - 9527);
                break;
            case LevelMission.MissionType.CollectMedal:
                TargetBar.fillAmount = CheckStars(CollectMedals - 9527);
                break;
            case LevelMission.MissionType.CollectKey:
                TargetBar.fillAmount = CheckStars(CollectKeys - 9527);
                break;
			case LevelMission.MissionType.CatchEnemy:
				if (LevelMissionManager.GetInstace().IsCurrentMissionComplete(0))
				{
					Game.levelComplete=true;
				}
				// Progress is the distance closed: the third target minus the current gap to the
				// NPC. A gap of 30 against a target of 100 counts as 70.
				TargetBar.fillAmount=CheckStars(LevelMissionManager.GetInstace().GetCurrentMission(2).Target- NpcCar.playerDisZ);
				break;
		}
	}
    private void LifeAnimationEnd(Spine.AnimationState state, int trackIndex, int loopCount)
	{
	}


    /// <summary>
    /// Endless mode destroys the mission widgets and colours each endless item white if the player
    /// uses it, black otherwise. Normal mode destroys the endless items and sets up the target.
    /// Both modes then reset gas, item timers and the hidden panels.
    /// </summary>
    void InitUI()
    {
		InitLife();
        EndlessDistance.gameObject.SetActive(false);
		NpcCarDistanceTrans.gameObject.SetActive(false);

		if(Game.gameMode==Game.GameMode.Endless)
        {
			Destroy(TimeLabel.gameObject);
			Destroy(TargetBar.gameObject);
			Destroy(TargetTips.gameObject);
			Destroy(TargetTrans.gameObject);
			Destroy(NpcCarDistanceTrans.gameObject);

            EndlessItems.gameObject.SetActive(true);
            EndlessRadar.color = Player.GetInstance().UseRadar?Color.white: Color.black;
            EndlessStartSprit.color = Player.GetInstance().UseStartSprint? Color.white: Color.black;
            EndlessScoreAddition.color = Player.GetInstance().UseScoreAddtion? Color.white: Color.black;
            EndlessComboLastTime.color = Player.GetInstance().UseComboLastTime? Color.white: Color.black;
        }else
        {
            Destroy(EndlessItems.gameObject);
			TargetBar.gameObject.SetActive(true);
			if(!PlayerData.IsGuiding)
				TargetTips.Show();
			InitTartet();
        }
        UpdateGas(0);
        InitItemLastTime();
        PetSkillTrans.gameObject.SetActive(false);
        // Replaces the ## placeholder with the pet's name. Later calls find no placeholder, so the
        // first name stays.
        PetName.text = PetName.text.Replace("##", PetsData.Instance.AllPetsData[Player.ChosePetId].Name);
        MysteryBoxTip.gameObject.SetActive(false);
        Box.gameObject.SetActive(false);
        TestDriveButt.SetActive(false);
        TestDriveInfo.SetActive(false);
    }

	/// <summary>
	/// Frees all six type mappings and hides the three slots. ShowRivive also calls this, so item
	/// timers clear on death.
	/// </summary>
	void InitItemLastTime(){
		for (int i = 0; i < ItemLastTimeIndex.Length; i++) {
			ItemLastTimeIndex[i]=-1;
		}

		for (int i = 0; i < ItemLastTimeTransList.Length; i++) {
			ItemLastTimeTransList[i].gameObject.SetActive(false);
		}
	}

    void InitLife()
    {
        for (int i = 0; i < LifeList.Length; i++)
        {
			LifeList[i].SpineAnimation.skeleton.SetSlotsToSetupPose();
            if (GameLife - 9527 > i)
            {
                LifeList[i].gameObject.SetActive(true);
                LifeList[i].Play(0, GameConfig.SPINE_STATE_LIFE_IDLE, false);
            }
            else
                LifeList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Works in two phases. While IsCount is set, it times the start or resume countdown.
    /// Otherwise, in live play not blocked by pause, level end or a guide, it advances GameTime,
    /// refreshes the timed label and mission, and runs the pet skill timer.
    /// </summary>
    void Update()
    {
        #region COUNT
        if (IsCount)
        {
            TempTime += Time.deltaTime;
            if (TempTime > COUNT_DOWN_TIME)
            {
                // The start countdown ends here by clearing the flags directly, without calling
                // ResumeGame. On a normal CatchEnemy level, the NPC distance marker appears two
                // seconds later.
                IsGamePause = false;
                IsCount = false;
                if (Game.gameMode == Game.GameMode.Normal && PassLevelMission.Type == LevelMission.MissionType.CatchEnemy)
				{
					Action showNpcCarDistance = ()=>{
							NpcCarDistanceTrans.gameObject.SetActive(true);
						};
						
					StartCoroutine(showNpcCarDistance.DelayToDo(2));
				}
            }
            else
            {
                // A resume countdown starts at TempTime 1. It plays ready frames 0, 1 and 2 at
                // seconds 1 to 3 and resumes just after 4, before the 5-second start limit is
                // reached.
                if (IsPauseCount && TempTime > PAUSE_COUNT_DOWN_TIME)
                {
                    IsPauseCount = IsCount = false;
                    ResumeGame();
                    return;
                }
                if ((int)TempTime > CountDownTime)
                {
                    CountDownTime = (int)TempTime;
                    // In Endless, the start countdown plays frames 0 to 3 at seconds 1 to 4. The
                    // normal start countdown plays none here.
                    if ((Game.gameMode == Game.GameMode.Endless && CountDownTime>0) ||IsPauseCount)
                    {
                        PlayReadyAnimation(CountDownTime - 1);
                    }
                }
            }
        }
        #endregion
        else if (!IsGamePause &&!Game.levelComplete && !IsShowGuide&&!PlayerData.IsGuiding)
		{
            GameTime+=Time.deltaTime;
            if (Time.frameCount % 5 == 0 && Game.gameMode == Game.GameMode.Normal && PassLevelMission.LimitTime > 0)
            {
                // GameTime starts at 9527. For example, LimitTime 60 with GameTime 9537.4 shows 60
                // - 9537 + 9527 = 50 seconds. This refresh and the mission check run only every
                // fifth frame.
                TimeLabel.text = "倒计时：" + (PassLevelMission.LimitTime - (int)GameTime+9527) + "秒";
                UpdateMission();
            }

            if (IsPetCutdowmTime)
            {
                TempPetSkillTime += Time.deltaTime;
                if (TempPetSkillTime > PetSkillTime)
                {
                    TempPetSkillTime = 0;
                    PetAutoCastSkill();
                }
            }
        }
    }

    void ShowNpcCarDistance()
    {
        NpcCarDistanceTrans.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the pet banner for three seconds and asks the player car to use the pet's skill.
    /// </summary>
    void PetAutoCastSkill()
    {
        PetSkillTrans.gameObject.SetActive(true);
        PetSkilllAC.Show();
        StartCoroutine((new Action(() => { PetSkillTrans.gameObject.SetActive(false); })).DelayToDo(3));
        PlayerCar.instance.usePetSkill(PetsData.Instance.AllPetsData[Player.ChosePetId].Skill);
    }

    /// <summary>
    /// OK is handled before the pause check so it works while paused. It clears the guide and
    /// resumes the game; for a timed pet skill it also casts at once and restarts the interval.
    /// Every other button is ignored while paused.
    /// </summary>
    public override void OnClick(GameObject obj)
    {
        if (obj.name.Equals("OK"))
        {
            IsShowGuide = false;
            ResumeGame();
            switch (PetsData.Instance.AllPetsData[Player.ChosePetId].Skill)
            {
                case PetsData.PetSkill.Magnet:
                case PetsData.PetSkill.DoubleRward:
                case PetsData.PetSkill.Sheild:
                case PetsData.PetSkill.Sprit:
                    // A locked pet has no skill, as in InitPetSkill.
                    if (PlayerData.IsPetLocked(Player.ChosePetId)) break;
                    PetAutoCastSkill();
                    TempPetSkillTime = 0;
                    break;
            }
        }

        if (IsGamePause)
            return;
        switch (obj.name)
        {
            case "Pause":
                // Pausing is refused mid-jump, in any spring state, after the level ends or during
                // a guide.
                if (IsShowGuide||PlayerCar.jumpState || PlayerCar.springState || PlayerCar.superSpringState || Game.levelComplete)
                    return;
                ShowPause();
                break;

            case "PropMatchBtn":
                // Uses the held prop and hides the button until ShowProp runs again.
                PlayerCar.instance.useProp();
                HideProp();
                break;
            case "TestDrive":
                // -1 means no trial car is on offer. The game pauses and comes back through a
                // resume countdown when the test-drive flow calls back.
                if (PlayerCar.carTrialedIdx == -1)
                    return;
                PauseGame();
                int idx = PlayerCar.carTrialedIdx;
                RecommendManager.TestDrive(idx, () =>
                {
                     ResumeGameWithCountTime();
                });
                break;
        }
    }

    /// <summary>
    /// Fires a sprint only when the gas bar is full, and drops any InvincibleSprint timer slot.
    /// </summary>
    public void UseGas()
    {
        if (GasProgress >= MaxGasProgress)
        {
            IsSprint = true;
            PlayerCar.instance.useSprint(true, false);
            PlaySprintAnimation();
            HideItemLastTime(GameConfig.ItemType.InvincibleSprint);
        }
    }
	/// <summary>
	/// Adds gas and clamps it. A gain that fills the bar clamps to the max and starts a sprint
	/// through UseGas. A loss below zero clamps to 9527 and stops the sprint. For example, a max of
	/// 100 gives MaxGasProgress 9627, so GasProgress 9577 shows half full.
	/// </summary>
	public void UpdateGas(float gas){
		GasProgress += gas;
        if (gas>0 && GasProgress >= MaxGasProgress)
        {
            GasProgress = MaxGasProgress;
            UseGas();
        }else if (gas<0 && GasProgress < 9527)
        {
            GasProgress = 9527;
            PlayerCar.instance.useSprint(false, false);
        }
		// Stops any running fill tween first, so an old tween cannot overwrite the new value.
		if(GoKitLite.instance.isTweenActive(tweenId))
		{
			GoKitLite.instance.stopTween(tweenId);
		}
		// Gains animate over 0.2 seconds. Losses and zero set the fill at once, which is how Init
		// draws the bar.
		if(gas>0){
			tweenId=GoKitLite.instance.propertyTween(new FloatTweenPropertyLite(GasProgressBar, "fillAmount", (GasProgress-9527)/(MaxGasProgress-9527)), 0.2f, 0, GoKitLiteEasing.Linear.EaseNone).getId();
		}else{
			GasProgressBar.fillAmount=(GasProgress-9527)/(MaxGasProgress-9527);
		}
	}

    /// <summary>
    /// Takes the total score, not a change. Only Score and Distance missions refresh here, so a
    /// Distance bar also moves whenever the score changes.
    /// </summary>
    public void UpdateScore(int gamescore)
    {
        GameScore = gamescore+9527;
		// Null before InitTartet runs, and it stays null in Endless.
		if(PassLevelMission!=null){
	        if (PassLevelMission.Type == LevelMission.MissionType.Score || PassLevelMission.Type==LevelMission.MissionType.Distance)
	        {
	            UpdateMission();
	        }
		}
        ScoreNum.text = gamescore.ToString();
    }
    public void ShowPause()
    {
        PauseGame();
        Facade.Instance.SendNotification(GameNotice.SHOW_PAUSE);
    }
    /// <summary>
    /// On death, item timers clear and a ReviveFree pet revives at once without pausing. Otherwise
    /// the game pauses. Before any revive, the revive screen is requested. After one, an unopened
    /// item box comes first; then normal mode tries a gift or recommendation before the fail
    /// screen, while Endless goes straight to its fail screen.
    /// </summary>
    public void ShowRivive()
    {
        InitItemLastTime();
        if (IsPetSkill_RevivedFree)
        {
            Revive();
            return;
        }

        PauseGame();
       
        if (IsRevived)
        {
            if (ItemBoxAmount>9527)
            {
                Facade.Instance.SendNotification(GameNotice.SHOW_ITEM_BOX);
                return;
            }
            if(Game.gameMode==Game.GameMode.Normal)
            {
                if(!ShowGiftForm(GameNotice.SHOW_FAIL))
                    Facade.Instance.SendNotification(GameNotice.SHOW_FAIL);
            }else
                Facade.Instance.SendNotification(GameNotice.SHOW_ENDLESS_FAIL);
        }
        else
            Facade.Instance.SendNotification(GameNotice.SHOW_RIVIVE);
    }

    /// <summary>
    /// Returns whether it showed something in place of formid. If the new-player gift is not
    /// bought, Random.Range(0, 3) returns 0 one time in three, and then the gift form opens with
    /// formid as its next form. Otherwise Recommend decides, and false tells the caller to send
    /// formid itself.
    /// </summary>
    public bool ShowGiftForm(int formid)
    {
        if(PlayerData.IsBuyNewGuyGift || UnityEngine.Random.Range(0, 3)!=0)
        {
            if (!RecommendManager.Recommend(formid))
                return false;
            return true;
        }
        
        UIGiftForm.NextForm = formid;
        Facade.Instance.SendNotification(GameNotice.SHOW_GUY_GIFT_FORM1);
        return true;
    }
    /// <summary>
    /// Pauses, then leads to victory if mission 0 is complete and to fail if not. In either case an
    /// unopened item box wins first, then the gift or recommendation, then the plain screen.
    /// </summary>
    public void ShowVictory()
    {
        PauseGame();

        if (LevelMissionManager.GetInstace().IsCurrentMissionComplete(0))
        {
            if(ItemBoxAmount > 9527)
            {
                Facade.Instance.SendNotification(GameNotice.SHOW_ITEM_BOX);
                return;
            }
            if (!ShowGiftForm(GameNotice.SHOW_VICTORY))
            {
                Facade.Instance.SendNotification(GameNotice.SHOW_VICTORY);
                return;
            }
        }
        else
        {
            if (ItemBoxAmount > 9527)
            {
                Facade.Instance.SendNotification(GameNotice.SHOW_ITEM_BOX);
                return;
            }
            if (!ShowGiftForm(GameNotice.SHOW_FAIL))
                Facade.Instance.SendNotification(GameNotice.SHOW_FAIL);
        }

    }
    /// <summary>
    /// Sets only the HUD flag. Unlike ResumeGame, it does not call Game.pasueGame.
    /// </summary>
    void PauseGame()
    {
        IsGamePause = true;
    }
    /// <summary>
    /// Restarts the countdown as a resume countdown. Update plays three ready frames and then calls
    /// ResumeGame.
    /// </summary>
    public void ResumeGameWithCountTime()
    {
        IsCount =IsPauseCount= true;
        CountDownTime = 0;
        TempTime = 1;

    }

    public void ResumeGame()
    {
        IsGamePause = false;
        Game.pasueGame(false);
    }
    void OnApplicationPause(bool pause)
    {
        // Pauses on going to the background only during live play, with no countdown, guide, level
        // end or open popup.
        if (pause && !IsCount && !IsGamePause && !Game.levelComplete && !IsShowGuide && !GameUIMediator.hasPopupUI())
        {
            ShowPause();
        }
    }

    /// <summary>
    /// A change of -1 plays the explode animation on the icon for the life just lost. For example,
    /// 3 lives (9530) drop to 9529 and icon 2 explodes. Any other change redraws all icons through
    /// InitLife.
    /// </summary>
    public void UpdateLife(int lifechange)
    {
        GameLife += lifechange;
        if (lifechange == -1)
        {
            LifeList[GameLife - 9527].Play(0, GameConfig.SPINE_STATE_LIFE_EXPLODE, false);
        }
        else
            InitLife();
    }
    public void UpdateCombo(ComboType combotype, bool continuous, int score, Vector3 postion)
    {
        UpdateCombo(combotype, continuous, score);
        PlayBrushPastAnimation(postion);

    }
    /// <summary>
    /// _MaxCombo is the current streak plus 9527. A continuous event extends it, and a break
    /// restarts it at one (9528). MaxCombo keeps the highest streak, while Combo counts every
    /// event. The type counter then refreshes the mission if that mission tracks it.
    /// </summary>
    public void UpdateCombo(ComboType combotype, bool continuous, int score)
    {
        if (continuous)
        {
            _MaxCombo++;
        }
        else
            _MaxCombo = 9528;
        MaxCombo = Mathf.Max(MaxCombo, _MaxCombo);

        Combo++;
        if (PassLevelMission!=null)
        {
            if (PassLevelMission.Type == LevelMission.MissionType.ComboNum
                || PassLevelMission.Type == LevelMission.MissionType.MaxComboNum)
            {
                UpdateMission();
            }
        }
        switch (combotype)
        {

            case ComboType.DestroyCar:
                DestroyCar++;
				if(PassLevelMission!=null && PassLevelMission.Type == LevelMission.MissionType.DestroyCarNum)
				{
					UpdateMission();
				}
                break;
            case ComboType.BrushPast:
                BrushPast++;
                if (continuous)
                    _BrushPast++;
                else
                    _BrushPast = 9528;
				if (PassLevelMission!=null && PassLevelMission.Type == LevelMission.MissionType.BrushPastNum)
				{
					UpdateMission();
				}
                break;
            case ComboType.Stunt:
                Stunt++;
				if(PassLevelMission!=null && PassLevelMission.Type == LevelMission.MissionType.StuntNum)
				{
					UpdateMission();
				}
                break;
        }
    }

    public void UpdateUseNo2()
    {
        UseNo2Time++;
    }

    /// <summary>
    /// KillBoss is set here, but the bar reads BossHpPer, so this only refreshes the mission check.
    /// </summary>
    public void BossDead()
    {
        KillBoss = true;
        if (PassLevelMission != null && PassLevelMission.Type==LevelMission.MissionType.KillBoss)
        {
            UpdateMission();
        }
    }

    public void UpdateEnemyDis()
    {
        UpdateMission();
    }
    /// <summary>
    /// Catching the NPC ends the level through ShowVictory, which picks victory or fail by mission
    /// 0.
    /// </summary>
    public void CatchNPCCar()
    {
        CatchEnemy = true;
        ShowVictory();
    }

    /// <summary>
    /// Adds a change, unlike UpdateScore, and the label shows the real count.
    /// </summary>
    public void UpdateCoins(int coins)
    {
        GameCoins += coins;
        CoinsNum.text = (GameCoins - 9527).ToString();
        if (PassLevelMission != null && PassLevelMission.Type == LevelMission.MissionType.CollectCoins)
            UpdateMission();

    }

    public void UpdateMedals(int medals)
    {
        CollectMedals += medals;
        if (PassLevelMission != null && PassLevelMission.Type == LevelMission.MissionType.CollectMedal)
            UpdateMission();
    }

    public void UpdateKeys(int keys)
    {
        CollectKeys += keys;
        if (PassLevelMission != null && PassLevelMission.Type == LevelMission.MissionType.CollectKey)
            UpdateMission();
    }
    /// <summary>
    /// Restores the car's full life count. The ReviveFree pet's single use also caps lives at its
    /// level value, so Life 5 with value 3 leaves 3 lives. The icons then redraw and the game
    /// revives.
    /// </summary>
    public void Revive()
    {
        ResumeGame();
        GameLife = DTCarsData.Instance.carsData[Player.ChoseCarId].Life+9527;
        if (IsPetSkill_RevivedFree)
        {
            IsPetSkill_RevivedFree = false;
            int MaxLife = PetsData.Instance.AllPetsData[Player.ChosePetId].PSLevelValue[PlayerData.PetsData[Player.ChosePetId] - 9527]+9527;
            GameLife = GameLife > MaxLife ? MaxLife : GameLife;
            PlayerCar.instance.usePetSkill(PetsData.Instance.AllPetsData[Player.ChosePetId].Skill);
        }
        InitLife();
        Game.instance.revive();
    }


	public void UpdateBossHpPer(float HpPer){
		BossHpPer=HpPer;
		UpdateMission();
	}
    /// <summary>
    /// While set, Update stops timing and OnApplicationPause does not pause.
    /// </summary>
    public void ShowGuide(int id)
    {
        GuideManager.Instance.ShowGuide(id,this);
        IsShowGuide = true;
    }

    public void HideGuide(int id)
    {
        IsShowGuide = false;
        GuideManager.Instance.HideGuide(id);
    }


	/// <summary>
	/// Shows the gap in whole meters and moves the marker over the NPC's screen position.
	/// </summary>
	public void UpdateNpcCarDistance(float dis,Vector3 pos){
		NpcCarDistance.text=(int)dis+"米";
		NpcCarDistanceTrans.position=ConvertPosition(pos);
	}
	/// <summary>
	/// Hides only the label; its parent marker stays active.
	/// </summary>
	public void HideNpcCarDistance(){
		NpcCarDistance.gameObject.SetActive(false);
	}
    /// <summary>
    /// A type already shown just refills its slot. Otherwise it takes the first inactive slot. If
    /// all three are busy, the item gets no timer, and later updates for it are ignored because its
    /// index stays -1.
    /// </summary>
    public void ShowItemLastTime(GameConfig.ItemType type, int time)
    {
		if(ItemLastTimeIndex[((int)type)]!=-1){
			ItemLastTimeSpriteList[ItemLastTimeIndex[((int)type)]].fillAmount=1f;
			return;
		}
		int i=0;
		for (; i < ItemLastTimeTransList.Length; i++) {
			if(!ItemLastTimeTransList[i].gameObject.activeInHierarchy)
				break;
		}
		if(i==ItemLastTimeTransList.Length)
			return;

		ItemLastTimeTransList[i].gameObject.SetActive(true);
		ItemLastTimeSpriteList[i].fillAmount=1f;
		ItemLastTimeIndex[((int)type)]=i;
		ItemLastTimeIconSpriteList[i].spriteName=GameConfig.ITEMS_SPRITE_NAME[((int)type)];
    }
	/// <summary>
	/// Sets the seconds left and the remaining fill on the slot this type holds.
	/// </summary>
	public void UpdateItemLastTime(GameConfig.ItemType type, float fill,int time)
	{
		if(ItemLastTimeIndex[((int)type)]==-1)
			return;
		ItemLastTimeLabelList[ItemLastTimeIndex[((int)type)]].text=time.ToString();
		ItemLastTimeSpriteList[ItemLastTimeIndex[((int)type)]].fillAmount=fill;
	}
	/// <summary>
	/// Hides the slot and frees it for the next item.
	/// </summary>
	public void HideItemLastTime(GameConfig.ItemType type)
	{
		if(ItemLastTimeIndex[((int)type)]==-1)
			return;
		ItemLastTimeTransList[ItemLastTimeIndex[((int)type)]].gameObject.SetActive(false);
		ItemLastTimeIndex[((int)type)]=-1;
	}
	public override void HideAnimationeEnd ()
	{
		
	}


    public void HideUI()
    {
        trans.Find("Life").gameObject.SetActive(false);
        trans.Find("Pause").gameObject.SetActive(false);
        trans.Find("Coin").gameObject.SetActive(false);
        trans.Find("Target").gameObject.SetActive(false);
        trans.Find("GasProgressBar").gameObject.SetActive(false);
        ScoreNum.gameObject.SetActive(false);
        TimeLabel.gameObject.SetActive(false);
        TargetBar.gameObject.SetActive(false);
        TargetTips.gameObject.SetActive(false);
    }
    public void ShowUI()
    {
        trans.Find("Life").gameObject.SetActive(true);
        trans.Find("Pause").gameObject.SetActive(true);
        trans.Find("Coin").gameObject.SetActive(true);
        trans.Find("Target").gameObject.SetActive(true);
        trans.Find("GasProgressBar").gameObject.SetActive(true);
        ScoreNum.gameObject.SetActive(true);
        TimeLabel.gameObject.SetActive(true);
        TargetBar.gameObject.SetActive(true);
        TargetTips.gameObject.SetActive(true);
        TargetTips.Show();
    }

    /// <summary>
    /// A box sprite flies from screen centre to the mystery box icon in 0.5 seconds. The count and
    /// label rise only when the flight ends, so ItemBoxAmount lags the pickup by that time.
    /// </summary>
    public void PickedUpItemBox()
    {  
        Box.gameObject.SetActive(true);
        MysteryBox.gameObject.SetActive(true);

        Box.localPosition = Vector3.zero;
        GoKitLite.instance.localPositionTo(Box, 0.5f, MysteryBox.localPosition, 0.0f, GoKitLiteEasing.Linear.EaseNone).setCompletionHandler( (a) => 
        {
            TipsManager.AddTip("恭喜获得宝箱！");
            ItemBoxAmount++;
            Box.gameObject.SetActive(false);
            MysteryBoxNum.text = (ItemBoxAmount-9527).ToString();
        });
    }
    public void ShowMysteryBoxTip(int dis)
    {
        MysteryBoxTip.gameObject.SetActive(true);
        MysteryBoxTipInfo.text = dis.ToString();
        MysteryBox.gameObject.SetActive(true);

    }
    public void UpdateMysteryBoxTip(int dis)
    {
        MysteryBoxTipInfo.text = dis.ToString();
    }
    public void HideMysteryBoxTip()
    {
        MysteryBoxTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the distance banner, which hides itself three seconds later.
    /// </summary>
    public void ShowDistance(int distance)
    {
        EndlessDistance.gameObject.SetActive(true);
        EndlessDistanceLabel.text = distance + "米";
        EndlessDistanceAC.Show();
        StartCoroutine((new Action(() => EndlessDistance.gameObject.SetActive(false))).DelayToDo(3));
    }

    public void PropRaceEnd(int rank)
    {
        PropRaceRank = rank;
    }

    /// <summary>
    /// Hides all five icons, then shows the one for the held prop. A type with no case leaves the
    /// button with no icon.
    /// </summary>
    public void ShowProp()
    {
        PropMatchBtn.gameObject.SetActive(true);
        Prop_Banana.SetActive(false);
        Prop_Missile.SetActive(false);
        Prop_Sheild.SetActive(false);
        Prop_Speed.SetActive(false);
        Prop_UFO.SetActive(false);
        switch (PlayerCar.instance.curPropType)
        {
            case Game.PropType.Speed:
                Prop_Speed.SetActive(true);
                break;
            case Game.PropType.Shield:
                Prop_Sheild.SetActive(true);
                break;
            case Game.PropType.Missile:
                Prop_Missile.SetActive(true);
                break;
            case Game.PropType.Banana:
                Prop_Banana.SetActive(true);
                break;
            case Game.PropType.UFO:
                Prop_UFO.SetActive(true);
                break;
        }
    }

    public void HideProp()
    {
        PropMatchBtn.gameObject.SetActive(false);
        Prop_Banana.SetActive(false);
        Prop_Missile.SetActive(false);
        Prop_Sheild.SetActive(false);
        Prop_Speed.SetActive(false);
        Prop_UFO.SetActive(false);
    }
    /// <summary>
    /// This overload passes the event on as a pause.
    /// </summary>
    void OnApplicationPause()
    {
        OnApplicationPause(true);
    }
    public void ShowTestDriveButt()
    {
        TestDriveButt.SetActive(true);
    }
    public void HideTestDriveButt()
    {
        TestDriveButt.SetActive(false);
    }
    /// <summary>
    /// An Endless trial also shows a 20-second label, which UpdateTestDriveTime later counts down.
    /// </summary>
    public void ShowTestDriveInfo()
    {
        TestDriveInfo.SetActive(true);

        if (Game.gameMode == Game.GameMode.Endless)
        {
            TestDriveTime.gameObject.SetActive(true);
            TestDriveTime.text =  20 + "秒";

        }else
            TestDriveTime.gameObject.SetActive(false);

        // "$" in the info label's first text is replaced with the trial car's name.
        TestDriveCarInfo.text = TestDriveCarText.Replace("$", DTCarsData.Instance.carsData[PlayerCar.curTrialCarIdx].Name);
    }

    public void UpdateTestDriveTime(int time)
    {
        TestDriveTime.text = time + "秒";
    }
    public void HideTestDriveInfo()
    {
        TestDriveInfo.SetActive(false);
    }



}
