/*
 * Drives the level-select map screen. On the first Show it builds its references, and on every
 * Show Init resets the map, top bar, star-reward and gift state. Each frame Update passes input to
 * UpdateMap, which moves one scroll value, MLocation, in one of three ways: by drag, by a glide
 * after release, or by an automatic approach to the current level. SetPosition then clamps
 * MLocation to 0..1 and shifts each layer by its own offset, which gives a parallax effect. A
 * release that moved less than 10 pixels counts as a tap and is raycast against the level buttons,
 * while named button clicks arrive through OnClick and mostly send Facade notifications to open
 * other forms.
 */
using NorvaDex.Interfaces;
using NorvaDex.Patterns;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 选择关卡的界面逻辑
/// </summary>
public class UIBigMapForm : BaseUI
{
	#region 属性变量区(SerializeField Hide)

	/// <summary>
	/// Length in seconds of the glide after a release. The glide step falls linearly from the last
	/// drag step to zero over this time.
	/// </summary>
	private const float MaxTweenTime = 0.5f;
	/// <summary>
	/// Set in Start to the most recently started instance.
	/// </summary>
	public static UIBigMapForm Instance;
	/// <summary>
	/// 大地图上的摄像机
	/// </summary>
	public Camera MCamera;
	/// <summary>
	/// 整个大地图
	/// </summary>
	public Transform Map;
	/// <summary>
	/// 可以选择的关卡上的特效
	/// </summary>
	public Transform ChoseLevelParticle;

	//存储大地图每一层的移动像素值
	//每一层的图片大小
	/// <summary>
	/// 多少像素到最底的多少屏.
	/// </summary>
	public int MovePixel;

    
    /// <summary>
    /// Parallax layers moved by SetPosition. Each layer's y is the Offsets entry at the same index
    /// times MLocation, so Offsets needs at least as many entries as Layers. Start also reads
    /// Offsets[0] and TweenToCurrentPos reads Offsets[3].
    /// </summary>
    public Transform[] Layers;
    /// <summary>
    /// 每一层的移动范围偏移量
    /// </summary>
	public float[] Offsets;

    /// <summary>
    /// Looked up on the first Show. The UpdateTopBar, UpdateTimeBar and SetTimeBarActive wrappers
    /// skip their call while it is still null.
    /// </summary>
    private UITopBar TopBar;
    /// <summary>
    /// 所有的关卡开始按钮
    /// </summary>
    private Transform[] LevelButtonList;
    /// <summary>
    /// 移动层的数量
    /// </summary>
    private int Count;

    /// <summary>
    /// 存储偏移值
    /// </summary>
    private float MLocation;

    /// <summary>
    /// 是否开始拖得指
    /// </summary>
    private bool Dragged;

    /// <summary>
    /// 鼠标最后移动
    /// </summary>
    private float LastTouch;

    /// <summary>
    /// 滚动的中心偏移
    /// </summary>
    private float DragOffset;

    /// <summary>
    /// 地图滚动偏移值和鼠标偏移值的滚动比例
    /// </summary>
    private float TouchToPos;

    //点击选择关卡界面时，会自动移动到最后通的关卡，经过MaxTweenTime秒后停止移动
    private bool Tweened;
    /// <summary>
    /// 移动的时间
    /// </summary>
    private float TweenTime;
    
    /// <summary>
    /// 是否滚动至当前关卡
    /// </summary>
    private bool IsMoveToCurrentLevel = false;
    /// <summary>
    /// 当前关卡的偏移值
    /// </summary>
    private float CurrentPos;
    /// <summary>
    /// 自动移动的速度(类似于阻尼运动)
    /// </summary>
    private float CurrentPosDis;
    private Transform Reward;
    private UILabel RewardStarCoin;
    /// <summary>
    /// Row of GameConfig.STAR_REWARD chosen by CheckStarReward. InitReward, GetReward and the star
    /// labels all read it.
    /// </summary>
    private int RewardLevel;
    /// <summary>
    /// While true, Update skips map scrolling and tap detection, so an open star-reward or gift
    /// panel blocks map input.
    /// </summary>
    private bool IsShowStarReward = false;
    private UILabel StarsLabel;
    private UILabel StarRewardLabel;
    /// <summary>
    /// 第一次点击时候Y得坐标
    /// </summary>
    private float FirstTouchY;
    private Transform EndlessTrans;
    private Transform Gift;
    private Transform DailyActivenessDot;
    /// <summary>
    /// Chosen in Init. When true, tapping GiftReward opens the Gift panel; when false, ShowGift
    /// sends one of the offer forms instead.
    /// </summary>
    private bool ShowBigMapGift;
    /// <summary>
    /// Cleared while a guide is shown so that UpdateMap ignores input. Init sets it back to true.
    /// </summary>
    private bool CanMoveMap = true;


    #endregion

    #region 方法
    // Use this for initialization
    public void Start()
    {
        Instance = this;

        Count = Layers.Length;
        Dragged = false;
        // TouchToPos converts pixels of vertical drag into change of MLocation: pixels become
        // world units through orthographicSize/Screen.height, then are scaled by MovePixel and
        // divided by |Offsets[0]|. Example: with height 1080, size 1, MovePixel 1080 and
        // |Offsets[0]| 10, each pixel moves MLocation by 0.1.
        Tweened = false;
        //1.首先计算出1个像素的AR比例大小
        //2.默认滚动到最后一屏幕需要的像素为MovePixel,所以scollview的偏移值为各个层的偏移值/MovePixelScreenPosConvert
        TouchToPos = (1f / Screen.height) * MCamera.orthographicSize * MovePixel / Mathf.Abs(Offsets[0]);
    }

    /// <summary>
    /// Each Show plays the level-select music, builds the lookups, runs Init and starts the show
    /// animation. ShowAnimationEnd later starts the scroll to the current level.
    /// </summary>
    public override void Show()
    {
        base.Show();

        AudioPlayer.instance.playMusic("Loading_选择关卡");

        // trans is null only on the first call, so the Find lookups and the button array are built
        // once.
        if (trans == null)
        {
            trans = transform;
            TopBar = trans.Find("TopBar").GetComponent<UITopBar>();
            // One slot per level. Slot i holds the button named LevelButton(i+1) under Layer3, so
            // slot 0 is LevelButton1.
            LevelButtonList  = new Transform[LevelMissionManager.GetInstace().LevelAmount];
            for (int i = 0; i < LevelButtonList.Length; i++)
            {
                LevelButtonList[i] = Map.Find("Layer3/LevelButton" + (i + 1));
            }
            Reward = trans.Find("Reward");
            RewardStarCoin = trans.Find("Reward/Reward/Reward").GetComponent<UILabel>();
            StarsLabel = trans.Find("Reward/Star/Star").GetComponent<UILabel>();
            StarRewardLabel = trans.Find("StarReward/XINGXINGSHUZI/Label").GetComponent<UILabel>();
            EndlessTrans = trans.Find("Endless");
            Gift = trans.Find("Gift");
            DailyActivenessDot = trans.Find("DailyActiveness/Dot");
            AddAnimatorControlerList(trans);
        }
        Init();
        PlayShowAnimation();
    }

    /// <summary>
    /// 停止至当前关卡滚动动画
    /// </summary>
    private void StopMoveToCurrentLevel()
    {
        // Invoked by name two seconds after TweenToCurrentPos, so the automatic approach ends even
        // if MLocation never reaches CurrentPos.
        IsMoveToCurrentLevel = false;
    }

    /// <summary>
    /// Starts the auto-scroll, then checks guides 20, 30 and 41 in that order, each only if its
    /// level is unlocked. The first guide that applies is shown and map input is disabled; guides
    /// 20 and 30 also reset the scroll to 0. Because CanMoveMap is false, UpdateMap returns early,
    /// so the auto-scroll does not run while a guide is up.
    /// </summary>
    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        TweenToCurrentPos();
        //  检查是否需要显示引导
        if (GuideManager.Instance.CheckGuide(20) && !PlayerData.IsLevelLocked(1))
        {
            GuideManager.Instance.ShowGuide(20 , this);
            SetPosition(0);
            CanMoveMap = false;
        }
        else if (GuideManager.Instance.CheckGuide(30) && !PlayerData.IsLevelLocked(2))
        {
            GuideManager.Instance.ShowGuide(30, this);
            SetPosition(0);
            CanMoveMap = false;
        }
        else if (GuideManager.Instance.CheckGuide(41) && !PlayerData.IsLevelLocked(3))
        {
            GuideManager.Instance.ShowGuide(41, this);
            CanMoveMap = false;
        }
        else if (PlayerData.TimeRewardProgress < GameConfig.TIME_REWARD_TIME.Length + 9527 && GameConfig.TIME_REWARD_TIME[PlayerData.TimeRewardProgress - 9527] - 9527
            - (Time.time - PlayerData.TimeRewardGetTimePoint + PlayerData.TimeRewardInterval) < 1)
        {
            Facade.Instance.SendNotification((int)SCommand.ShowTimeRewardForm);
        }
    }

    /// <summary>
    /// 滚动至当前关卡
    /// </summary>
    private void TweenToCurrentPos()
    {
        //防止在点击这个界面后反复点击这个界面
        SetPosition(0);
        // CurrentPos is the scroll value at which a layer moving by Offsets[3] cancels the
        // button's y. Example: button y 200 and Offsets[3] -400 give CurrentPos 0.5, and a layer y
        // of -400*0.5 = -200.
        Dragged = false;
        float position = LevelButtonList[Player.CurrentLevel].localPosition.y;
        IsMoveToCurrentLevel = true;
        TweenTime = 0;
        //滚动2秒钟至当前关卡
        CurrentPos = -position / Offsets[3];
        // UpdateMap adds CurrentPos*0.02 per frame, so the approach from 0 takes about 50 frames.
        // If CurrentPos is 0 or negative, MLocation is not below it and the approach ends on its
        // first frame.
        CurrentPosDis = 0.02f;
        Invoke("StopMoveToCurrentLevel", 2);
    }

    private void Init()
    {
        //初始化地图状态
        EndlessTrans.gameObject.SetActive(!PlayerData.IsLevelLocked(3));
        MCamera.gameObject.SetActive(true);
        // Reparents the selection particle under the current level's button and resets its local
        // transform so that it sits on that button.
        ChoseLevelParticle.parent = LevelButtonList[Player.CurrentLevel];
        ChoseLevelParticle.localEulerAngles = ChoseLevelParticle.localPosition = Vector3.zero;
        ChoseLevelParticle.localScale = Vector3.one;
        Map.gameObject.SetActive(true);
        // Show switched every lock and star back on: each level button reads the save again.
        foreach (Transform levelButton in LevelButtonList) levelButton.GetComponent<LevelButton>().Start();
        //初始化时间条
        SetTimeBarActive(!PlayerData.IsInfinitePower && PlayerData.Power < GameConfig.MAX_POWER);
        // The period with its offset (9827 for VIP players, 10127 for others) minus the remainder.
        UpdateTimeBar((PlayerData.IsVip ? GameConfig.POWER_INTERVAL_TIME_VIP : GameConfig.POWER_INTERVAL_TIME) - PlayerData.PowerRemaindertSecends);
        UpdateTopBar();
        // CheckStarReward(false) picks RewardLevel. If a row is already claimable, it reopens the
        // panel with the claim button visible.
        Reward.gameObject.SetActive(false);
        IsShowStarReward = false;
        CheckStarReward(false);
        // Shows total stars against the threshold of the row that CheckStarReward chose.
        StarRewardLabel.text = StarsLabel.text = PlayerData.GetAllLevelStars() + "/" + (GameConfig.STAR_REWARD[RewardLevel, 0] - 9527);
        CanMoveMap = true;
        UpdateDailyActivenessDot();
        // In this branch the gift hand is always hidden and ShowBigMapGift is false. In the other
        // branch the hand shows unless the gift was already taken, or unless the amount test
        // passes and a one-in-five roll hides it.
        if (GuideManager.Instance.CheckGuide(42) || PlayerData.BigMapGiftAmount < 9528)
        {
            //检查是否显示大地图礼包
            ShowBigMapGift = false;
            Gift.gameObject.SetActive(false);
            if (GuideManager.Instance.CheckGuide(42) || (PlayerData.IsVip && !PlayerData.IsCarLocked(7) && !PlayerData.IsRoleLocked(4) && PlayerData.BigMapGiftAmount < 9528))
            {
                trans.Find("GiftReward").gameObject.SetActive(false);
            }
            trans.Find("GiftReward/Shou").gameObject.SetActive(false);
        }
        else
        {
            Gift.gameObject.SetActive(false);
            if (PlayerData.IsGetBigMapGift || (PlayerData.BigMapGiftAmount > 9527 && Random.Range(0f, 1f) < 0.2f))
            {
                ShowBigMapGift = false;
            }
            else
            {
                ShowBigMapGift = true;
            }
            trans.Find("GiftReward/Shou").gameObject.SetActive(ShowBigMapGift);
        }
    }

    /// <summary>
    /// 更新日常活跃红点
    /// </summary>
    public void UpdateDailyActivenessDot()
    {
        // The dot shows when CheckReward returns 0 or more; a result of -1 hides it.
        DailyActivenessDot.gameObject.SetActive(UIDailyMissionForm.CheckReward() > -1);
    }


	/// <summary>
	/// 更新钻石，金币，血瓶等的数量
	/// </summary>
	public void UpdateTopBar()
    {
        if (TopBar != null)
        {
            TopBar.UpdateTopBar();
        }
    }
	/// <summary>
	/// 更新顶部时间条的时间
	/// </summary>
	public void UpdateTimeBar(int time)
    {
        if (TopBar != null)
        {
            TopBar.UpdatTime(time);
        }
    }
    /// <summary>
    /// 隐藏血瓶等时间条
    /// </summary>
    /// <param name="isShow"></param>
    public void SetTimeBarActive(bool isShow)
    {
        if (TopBar != null)
        {
            TopBar.SetTimeBarActive(isShow);
        }
    }

    /// <summary>
    /// Map and camera are turned off here, and Init turns them back on at the next Show.
    /// </summary>
    public override void Hide()
    {
        Map.gameObject.SetActive(false);
        MCamera.gameObject.SetActive(false);
        base.Hide();
    }
    /// <summary>
    /// Clicks are ignored during IsDelay or when this form is not current in MainUIMediator.
    /// Dispatch is by GameObject name; of the level buttons, only LevelButton1 to 3 are handled
    /// here, and other levels are reached through the raycast in Update.
    /// </summary>
    public override void OnClick(GameObject obj)
    {
        if (IsDelay || !MainUIMediator.isCurrentTransform(trans))
        {
            return;
        }
        switch (obj.name)
        {
            case "TimeReward":
                Facade.Instance.SendNotification((int)SCommand.ShowTimeRewardForm);
                break;
            case "Back":
                // HideAnimationeEnd runs after this animation; it hides the form and shows the
                // main screen.
                PlayHideAnimation();
                break;
            case "AddLife":
                Facade.Instance.SendNotification((int)SCommand.ShowBuyEnergyMenu);
                break;
            case "BuyCoin":
                Facade.Instance.SendNotification((int)SCommand.ShowBuyCoinForm);
                break;
            case "GetReward":
                GetReward();
                break;
            case "CloseReward":
                IsShowStarReward = false;
                Reward.gameObject.SetActive(false);
                break;
            case "StarReward":
                CheckStarReward(true);
                break;
            case "Endless":
                Facade.Instance.SendNotification((int)SCommand.ShowInfinity);
                break;
            case "LevelButton1":
                PressLevelButton(0);
                break;
            case "LevelButton2":
                PressLevelButton(1);
                break;
            case "LevelButton3":
                PressLevelButton(2);
                break;
            // Hides the gift entry, then ShowGift either opens the Gift panel or sends one offer.
            case "GiftReward":
                trans.Find("GiftReward").gameObject.SetActive(false);
                ShowGift();
                break;
            case "GetGift":
                GetBigMapGift();
                break;
            case "CloseGift":
                IsShowStarReward = false;
                Gift.gameObject.SetActive(false);
                break;
            case "DailyActiveness":
                Facade.Instance.SendNotification((int)SCommand.ShowDailyActivenessForm);
                break;
        }
    }

    /// <summary>
    /// Grants 300 coins, +2 endless score addition and +2 endless combo time, each with a tip. It
    /// then marks the gift taken, decrements the gift amount and saves. Once the gift is marked
    /// taken, Init's second branch keeps the hand hidden.
    /// </summary>
    private void GetBigMapGift()
    {
        IsShowStarReward = false;
        Gift.gameObject.SetActive(false);
        Gift.gameObject.SetActive(false);
        PlayerData.UpdateIsGetBigMapGift(true);
        PlayerData.UpdateCoins(PlayerData.Coins + 300);
        TipsManager.AddTip(TipsManager.TipType.TipCoins, 300);
        PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition + 2);
        TipsManager.AddTip(TipsManager.TipType.TipEndlessScoreAddition, 2);
        PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes + 2);
        TipsManager.AddTip(TipsManager.TipType.TipEndlessComboLastTime, 2);
        PlayerData.UpdateBigMapGiftAmount(PlayerData.BigMapGiftAmount - 1);
        MainUIMediator.UpdateTopBar();
        PlayerData.SavaData();
    }

    /// <summary>
    /// 展示数值领先
    /// </summary>
    private void ShowGift()
    {
        if (ShowBigMapGift)
        {
            IsShowStarReward = true;
            Gift.gameObject.SetActive(true);
            return;
        }
        // Collects the offers that still apply, then sends one picked uniformly, since
        // Random.Range with ints excludes its upper bound. With no offers left, the gift entry is
        // hidden.
        List<int> offers = new List<int>();
        if (!PlayerData.IsVip)
        {
            offers.Add((int)SCommand.ShowVipForm);
        }
        if (PlayerData.IsCarLocked(7) || PlayerData.IsRoleLocked(4))
        {
            offers.Add((int)SCommand.ShowJiaoLongEssay);
        }
        if (!PlayerData.IsBuyNewGuyGift)
        {
            offers.Add((int)SCommand.ShowNewGuyGiftForm);
        }
        if (offers.Count < 1)
        {
            trans.Find("GiftReward").gameObject.SetActive(false);
            return;
        }
        Facade.Instance.SendNotification(offers[Random.Range(0, offers.Count)]);
    }

	/// <summary>
	/// 获取星级奖励
	/// </summary>
	private void GetReward()
    {
        // Records RewardLevel as claimed and pays that row's coins with a tip and a flying-coin
        // effect. It then reruns CheckStarReward so that RewardLevel moves on to the next row.
        IsShowStarReward = false;
        PlayerData.UpdateStarRewardLevel(RewardLevel + 9527);
        //发送奖励
        PlayerData.UpdateCoins(PlayerData.Coins + GameConfig.STAR_REWARD[RewardLevel, 1] - 9527);
        TipsManager.AddTip(TipsManager.TipType.TipCoins, GameConfig.STAR_REWARD[RewardLevel, 1] - 9527);
        // Flies the coins toward UISelectCarForm.Instance.CoinsPos, so that instance must exist.
        TipsManager.FlappyCoins(new Vector3(-100f, 70f, 0), UISelectCarForm.Instance.CoinsPos, 10);
        UpdateTopBar();
        //检查是否达成下一个奖励
        CheckStarReward(false);
        StarRewardLabel.text = StarsLabel.text = PlayerData.GetAllLevelStars() + "/" + (GameConfig.STAR_REWARD[RewardLevel, 0] - 9527);
        //按钮锁住时间约等于胖普飞到角色上的时间
        IsDelay = true;
        StartCoroutine(DelayTime.DelayToDo(() => { Reward.gameObject.SetActive(false); IsShowStarReward = false; IsDelay = false; }, 2));
        PlayerData.SavaData();
    }

	/// <summary>
	/// 检查是否可领取星级奖励
	/// </summary>
	private bool CheckStarReward(bool Click)
    {
        // Walks the two-column rows in order. If the stars are below a row's threshold, that row
        // becomes RewardLevel and the method returns false, showing the panel without a claim only
        // on click. If the stars meet the threshold but the row is past the claimed level, the row
        // is claimable and the method returns true. Example: with thresholds 10, 20, 30, 25 stars
        // and claimed level 0, row 1 is claimable. If every row is met and claimed, RewardLevel is
        // left unchanged.
        int sum = PlayerData.GetAllLevelStars();
        for (int i = 0; i < GameConfig.STAR_REWARD.Length / 2; i++)
        {
            if (sum < GameConfig.STAR_REWARD[i, 0] - 9527)
            {
                RewardLevel = i;
                if (Click)
                {
                    IsShowStarReward = true;
                    InitReward(false);
                }
                return false;
            }
            if (i > PlayerData.StarRewardLevel - 9527)
            {
                RewardLevel = i;
                IsShowStarReward = true;
                InitReward(true);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 初始化奖励， 通过了几星奖励
    /// </summary>
    /// <param name="canGetReward"></param>
    private void InitReward(bool canGetReward)
    {
        // Replays each AnimatorControler's Show and shows the row's coin amount. The claim button
        // is visible only when canGetReward is true.
        Reward.gameObject.SetActive(true);
        foreach (var item in Reward.GetComponentsInChildren<AnimatorControler>())
        {
            item.Show();
        }
        RewardStarCoin.text = "X" + (GameConfig.STAR_REWARD[RewardLevel, 1] - 9527);
        Reward.Find("GetReward").gameObject.SetActive(canGetReward);
    }

    /// <summary>
    /// 点击关卡开始按钮时
    /// </summary>
    /// <param name="levelid"></param>
    private void PressLevelButton(int levelid)
    {
        // Locked levels do nothing. Otherwise the index is stored before StartPlay is sent.
        if (!PlayerData.IsLevelLocked(levelid))
        {
            Player.ChoseLevelId = levelid;
            Facade.Instance.SendNotification((int)SCommand.StartPlay);
        }
    }

    /// <summary>
    /// Reused by every tap raycast in Update.
    /// </summary>
    private RaycastHit hit = new RaycastHit();
    
    // Update is called once per frame
    void Update()
    {

        if (!IsShowStarReward && MainUIMediator.isCurrentTransform(trans))
        {
            UpdateMap();
            //查看是否点击了关卡
            if (Input.GetMouseButtonUp(0) && !IsDelay && Mathf.Abs(FirstTouchY - Input.mousePosition.y) < 10)
            {
                Ray ray = MCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    // Maps a collider named LevelButtonN to level index N-1, for N from 1 to 30.
                    for (int i = 1; i <= 30; i++)
                    {
                        if (hit.collider.name.Equals("LevelButton" + i))
                        {
                            PressLevelButton(i - 1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 滚动地图
    /// </summary>
    private void UpdateMap()
    {

        //不能滚动 当处于引导中
        if (!CanMoveMap)
        {
            return;
        }
        //检测是否按下滚屏
        if (Input.GetMouseButtonDown(0))
        {
            // A press starts a drag and cancels both the glide and the auto-approach.
            Dragged = true;
            Tweened = false;
            LastTouch = Input.mousePosition.y;
            IsMoveToCurrentLevel = false;
            FirstTouchY = LastTouch;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // A release switches to the glide, which keeps the last frame's DragOffset.
            Dragged = false;
            Tweened = true;
            TweenTime = 0;
        }

        if (Dragged)
        {
            float touchY = Input.mousePosition.y;
            // The pointer's movement this frame, positive when it moves down, converted to scroll
            // units and kept for the glide.
            DragOffset = (LastTouch - touchY);
            LastTouch = touchY;
            DragOffset *= TouchToPos;
            MLocation += DragOffset;
            SetPosition(MLocation);
        }
        //当抬起后的Tween效果
        else if (Tweened)
        {
            TweenTime += Time.deltaTime;
            if (TweenTime > MaxTweenTime)
            {
                Tweened = false;
            }
            else
            {
                // The step shrinks linearly: at 0.25 s of 0.5 s it is half the last drag step.
                float part = DragOffset * (1 - TweenTime / MaxTweenTime);
                MLocation += part;
                SetPosition(MLocation);
            }
        }
        //当中断后的从当前位置滚动至currentlevel处的位置动作
        else if (IsMoveToCurrentLevel)
        {
            // Moves up by a fixed step of CurrentPos*CurrentPosDis each frame until MLocation
            // reaches or passes CurrentPos.
            if (MLocation < CurrentPos)
            {
                MLocation += CurrentPos * CurrentPosDis;
            }
            else
            {
                IsMoveToCurrentLevel = false;
            }
            SetPosition(MLocation);
        }
    }

	/// <summary>
	/// 设置mlocation和各个图片的相对位置
	/// </summary>
	/// <param name="position"></param>
	public void SetPosition(float position)
    {
        // MLocation itself is clamped, so drags and glides past either end stop at 0 or 1 and
        // later steps start from that edge. Example: Offsets[i] -400 with MLocation 0.5 puts the
        // layer at y -200.
        MLocation = Mathf.Clamp01(position);
        for (int i = 0; i < Count; i++)
        {
            Layers[i].localPosition = new Vector3(0, Offsets[i] * MLocation, 0);
        }
    }

    public override void HideAnimationeEnd()
    {
        // Clears IsDelay so that the form accepts input when it is shown again.
        IsDelay = false;
        Hide();
        Facade.Instance.SendNotification((int)SCommand.ShowMain);
    }
    #endregion

}
