/*
 * Runs a pet lottery popup. It shows the selected pet's name, level, stars and skill text, lets
 * the player step through pets, and performs single or ten-item weighted draws whose rewards are
 * written into PlayerData. Show looks up every child control once, and then on each open resets
 * state through Init and InitPetInfo. ClickLottery pays for a single draw from the guide, free,
 * VIP, card or coin source, and DoLottery then performs it; ClickLotteryTen only requests billing,
 * while the public DoLotteryTen performs the ten draw. Both draws pick a table with GetTable and
 * then entries by cumulative weights, after which ShowResult builds the visuals and GetRusult
 * grants each reward.
 */
using UnityEngine;
using System.Collections.Generic;
public class UILotteryForm : BasePopupUI
{
    /// <summary>
    /// Eleven result slots: indexes 0 to 9 hold the ten-draw items and index 10 holds the single
    /// draw; LotteryPetPosArr uses the same indexes for pet models.
    /// </summary>
    Transform[] ResultPosArr = new Transform[11];
    /// <summary>
    /// One hidden icon template per LotteryResultType value, indexed by the enum's integer value,
    /// so its length has to match the enum's eight members.
    /// </summary>
    Transform[] ResultTypeArr = new Transform[8];
    Transform[] LotteryPetPosArr = new Transform[11];
    public Camera PetsCamera;
    public Transform LotteryPets;
    Transform[] PetStar = new Transform[3];
    Transform[] Result_PetStar = new Transform[3];
    /// <summary>
    /// 是否有免费抽奖次数
    /// </summary>
    public static bool IsFreeLottery = false;
    /// <summary>
    /// 再来一次，免费
    /// </summary>
    string[] LotteryText = new string[] { "再来一次", "免费一次" };
    #region UI控件
    /// <summary>
    /// 金币
    /// </summary>
    Transform LotteryCoin;
    /// <summary>
    /// 免费
    /// </summary>
    Transform LotteryFree;
    /// <summary>
    /// 价格
    /// </summary>
    UILabel LotteryCost;
    /// <summary>
    /// 宠物名称
    /// </summary>
    UILabel PetName;
    /// <summary>
    /// 宠物等级
    /// </summary>
    UILabel PetLevel;
    /// <summary>
    /// 满
    /// </summary>
    Transform Max;
    /// <summary>
    /// 未满
    /// </summary>
    Transform UnMax;
    /// <summary>
    /// 宠物等级
    /// </summary>
    Transform PetLevelTrans;
    /// <summary>
    /// Plays the level badge's entrance animation each time InitPetInfo shows an unlocked pet.
    /// </summary>
    AnimatorControler PetLevelAnimatorControler;
    /// <summary>
    /// 宠物被动技能
    /// </summary>
    UILabel PetSkillDescribe;
    /// <summary>
    /// 展示抽奖结果
    /// </summary>
    Transform ShowResultTrans;
    /// <summary>
    /// Every AnimatorControler under the result panel; ShowResultAnimation replays all of them each
    /// time a draw opens the panel.
    /// </summary>
    AnimatorControler[] ShowResultAnimConArr;
    #endregion
    #region 选择宠物
    bool ActiveInput = false;
    Vector3 CurrentPos;
    /// <summary>
    /// 已上锁
    /// </summary>
    Transform Lock;
    /// <summary>
    /// 抽奖物品
    /// </summary>
    LotteryDataManger ldm;
    /// <summary>
    /// Cumulative table weights, built by GetTable on the first draw and reused for all later
    /// draws.
    /// </summary>
    int[] _TableRate;
    /// <summary>
    /// Cumulative entry weights of the table chosen for the latest single draw, rebuilt on each
    /// DoLottery call.
    /// </summary>
    int[] _RewardRate;
    #endregion
    /// <summary>
    /// True while the result panel is open. ClickLottery, ClickLotteryTen and DoLotteryTen return
    /// early while it is set, so a second draw cannot start over an open result.
    /// </summary>
    private bool IsShowResult = false;
    /// <summary>
    /// Set when guide step 11 is shown and makes the next single draw a fixed pet reward; both Init
    /// and that draw clear it.
    /// </summary>
    private bool IsGuideLottery = false;
    private void Awake()
    {
        // Reuses a LotteryDataManger on this object or adds one, then loads its tables here so
        // they are ready before any Show can draw from them.
        ldm = GetComponent<LotteryDataManger>();
        if (ldm == null)
        {
            ldm = gameObject.AddComponent<LotteryDataManger>();
        }
        ldm.ReadLotteryData();
    }
    public override void Show()
    {
        base.Show();
        // trans is null only before the first Show, so the lookups below run once and are kept for
        // every later open.
        if (trans == null)
        {
            trans = transform;
            #region UI控件
            LotteryCoin = trans.Find("Lottery/Coin");
            LotteryCost = LotteryCoin.Find("Num").GetComponent<UILabel>();
            LotteryFree = trans.Find("Lottery/Free");
            PetName = trans.Find("PetName").GetComponent<UILabel>();
            PetLevelTrans = trans.Find("PetLevel");
            PetLevelAnimatorControler = PetLevelTrans.GetComponent<AnimatorControler>();
            Max = PetLevelTrans.Find("Max");
            UnMax = PetLevelTrans.Find("UnMax");
            PetLevel = UnMax.Find("Level").GetComponent<UILabel>();
            PetSkillDescribe = trans.Find("PetSkill/Describe").GetComponent<UILabel>();
            #endregion
            #region ShowResult
            ShowResultTrans = trans.Find("ShowResult/ShowResult");
            // ResultPosArr and LotteryPetPosArr both have length eleven, so a single loop fills
            // both with their children Pos0 to Pos10.
            for (int i = 0; i < ResultPosArr.Length; i++)
            {
                ResultPosArr[i] = ShowResultTrans.Find("Result/Pos" + i);
                LotteryPetPosArr[i] = LotteryPets.Find("Pos" + i);
            }
            var trans_ResultType = ShowResultTrans.Find("ResultType");
            for (int i = 0; i < ResultTypeArr.Length; i++)
            {
                ResultTypeArr[i] = trans_ResultType.Find("Icoin" + i);
            }
            // The icon templates stay hidden; ShowResult clones them into the result slots.
            trans_ResultType.gameObject.SetActive(false);
            #endregion
            ShowResultAnimConArr = ShowResultTrans.GetComponentsInChildren<AnimatorControler>();
            for (int i = 0; i < PetStar.Length; i++)
            {
                PetStar[i] = trans.Find("PetStar/Start" + (i + 1));
            }
            Lock = trans.Find("Lock");
            #region Result
            // CardTrans has to be found here, because Init runs right afterwards and its
            // UpdateCost toggles it.
            CardTrans = LotteryCoin.Find("Card");
            PetInfo = ShowResultTrans.FindChild("PetInfo");
            ResultAnimConArr = PetInfo.GetComponentsInChildren<AnimatorControler>();
            Result_PetName = PetInfo.Find("PetName").GetComponent<UILabel>();
            Result_PetSkill = PetInfo.Find("PetSkill").GetComponent<UILabel>();
            for (int i = 0; i < Result_PetStar.Length; i++)
            {
                Result_PetStar[i] = PetInfo.Find("PetStar/Start" + (i + 1));
            }
            PropsInfo = ShowResultTrans.Find("PropsInfo");
            PropsInfoLabel = PropsInfo.Find("UILabel").GetComponent<UILabel>();
            CostRMBTip = ShowResultTrans.Find("CostRMBTip");
            LotteryAgainLabel = ShowResultTrans.Find("LotteryAgain/Label").GetComponent<UILabel>();
            #endregion
            // One selector dot per pet, found as icon1 to iconN and indexed by pet id in
            // InitPetInfo.
            PetsIdSprite = new UISprite[PetsData.Instance.PetsAmount];
            for (int i = 0; i < PetsData.Instance.PetsAmount; i++)
            {
                PetsIdSprite[i] = trans.Find("PetSkill/Point/icon" + (i + 1)).GetComponent<UISprite>();
            }
            AddAnimatorControlerList(trans);
        }
        // Runs on every Show, after the one-time lookups, so the cost, the free state and the pet
        // info reflect the current PlayerData.
        Init();
        PlayShowAnimation();
    }
    private void Init()
    {
        IsShowResult = false;
        // A draw is free when either the VIP flag or the static free flag is set; the free button
        // then replaces the coin button.
        bool IsFree = PlayerData.IsVipLottery || IsFreeLottery;

        LotteryFree.gameObject.SetActive(IsFree);
        LotteryCoin.gameObject.SetActive(!IsFree);

        ShowResultTrans.gameObject.SetActive(false);
        IsGuideLottery = false;

        InitPetInfo(Player.ChosePetId);
        UpdateCost();
    }
    private void UpdateCost()
    {
        // The card count is compared with 9527 and shown as the difference. For example, a stored
        // 9530 shows the card icon with 3; any value not above 9527 hides the card icon and shows
        // a price of 5000.
        if (PlayerData.PetLotteryCards > 9527)
        {
            CardTrans.gameObject.SetActive(true);
            LotteryCost.text = (PlayerData.PetLotteryCards - 9527).ToString();
        }
        else
        {
            CardTrans.gameObject.SetActive(false);
            LotteryCost.text = (5000).ToString();
        }
    }
    private void InitPetInfo(int petId)
    {
        PetName.text = PetsData.Instance.AllPetsData[petId].Name;
        // Locked pets show the lock and hide the level badge. Unlocked pets show either Max or the
        // numeric level.
        if (PlayerData.IsPetLocked(petId))
        {
            Lock.gameObject.SetActive(true);
            PetLevelTrans.gameObject.SetActive(false);
        }
        else
        {
            Lock.gameObject.SetActive(false);
            PetLevelTrans.gameObject.SetActive(true);
            PetLevelAnimatorControler.播放进场动画();
            if (PetsData.Instance.IsPetLevelMax(petId))
            {
                Max.gameObject.SetActive(true);
                UnMax.gameObject.SetActive(false);
            }
            else
            {
                Max.gameObject.SetActive(false);
                UnMax.gameObject.SetActive(true);
                // The level shown is the stored value minus 9527 plus one, so a stored 9527 shows
                // level 1 and a stored 9529 shows level 3.
                PetLevel.text = (PlayerData.PetsData[petId] - 9527 + 1).ToString();
            }
        }
        // Stars are enabled for indexes below the pet's Star count. For example, Star 2 shows the
        // first two of the three.
        for (int i = 0; i < PetStar.Length; i++)
        {
            PetStar[i].gameObject.SetActive(i < PetsData.Instance.AllPetsData[petId].Star);
            PetStar[i].GetComponent<AnimatorControler>().Show();
        }
        // "$$" in the skill text is replaced by PSLevelValue at index stored value minus 9527, or
        // at index 0 when the stored value is not above 9527; a stored 9529 reads PSLevelValue[2].
        PetSkillDescribe.text = PetsData.Instance.AllPetsData[petId].PSDescribe.Replace("$$", PetsData.Instance.AllPetsData[petId].PSLevelValue[PlayerData.PetsData[petId] > 9527 ? PlayerData.PetsData[petId] - 9527 : 0].ToString());

        // Dots are white for locked pets and green for unlocked ones. The selected pet's dot is
        // then set to yellow, so this loop has to run before that line.
        for (int i = 0; i < PetsIdSprite.Length; i++)
        {
            PetsIdSprite[i].color = (PlayerData.IsPetLocked(i) ? Color.white : GreenColor);
        }
        PetsIdSprite[Player.ChosePetId].color = Color.yellow;
    }
    public override void Hide()
    {
        base.Hide();
        // Hiding turns off the pet camera and any pet models shown as results; ShowAnimationEnd
        // turns the camera back on.
        PetsCamera.gameObject.SetActive(false);
        LotteryPets.gameObject.SetActive(false);
    }
    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        // The pet camera is enabled only once the opening animation has ended. If guide step 11 is
        // due, the next single draw is marked as the guided one.
        PetsCamera.gameObject.SetActive(true);
        UISelectCarForm.Instance.CarsAndRoles.gameObject.SetActive(true);
        MainUIMediator.ShowPet(Player.ChosePetId);
        if (GuideManager.Instance.CheckGuide(11))
        {
            GuideManager.Instance.ShowGuide(11, this);
            IsGuideLottery = true;
        }
    }
    public override void OnClick(GameObject obj)
    {
        // Clicks are ignored while a Delay is active, which blocks repeated taps during a draw or
        // a pet change.
        if (IsDelay) return;
        switch (obj.name)
        {
            case "LotteryAgain":
                // The result is closed first, because both click handlers return early while
                // IsShowResult is set; the last kind of draw is then repeated.
                CloseResult();
                switch (_LastAction)
                {
                    case LastAction.None:
                        break;
                    case LastAction.LotteryOnce:
                        ClickLottery();
                        break;
                    case LastAction.LotteryTen:
                        ClickLotteryTen();
                        break;
                }
                break;
            case "CloseResult":
                CloseResult();
                break;
            case "Close":
                PlayHideAnimation();
                break;
            case "RightButton":
                ChangePet(1);
                break;
            case "LeftButton":
                ChangePet(-1);
                break;
            case "Lottery":
                ClickLottery();
                break;
            case "LotteryTen":
                ClickLotteryTen();
                break;
        }
    }

    void ClickLotteryTen()
    {
        if (IsShowResult) return;
        // Blocks input for three seconds. No draw happens here; DoBilling(14) is requested only
        // when billing is supported.
        Delay(3f);
        if (IvyFacade.Instance.IsBillingSupported())
        {
            IvyFacade.Instance.DoBilling(14);
        }
    }
    void ClickLottery()
    {
        if (IsShowResult) return;

        Delay(2);

        // Payment sources are checked in a fixed order: guided draw, static free draw, VIP draw,
        // lottery card, then 5000 coins. Only the first source that matches is used.
        if (IsGuideLottery)
        {
            // The guided draw takes one card from the stored count, and the cost label is
            // refreshed after the draw.
            PlayerData.UpdatePetLotteryCards(PlayerData.PetLotteryCards - 1);
            DoLottery();
            UpdateCost();
        }
        else if (IsFreeLottery)
        {
            // Uses up the static free draw. The button then shows free only if VIP is still set,
            // and UpdateLotteryFreeTime receives the current DateTime ticks plus 9527.
            IsFreeLottery = false;
            LotteryFree.gameObject.SetActive(PlayerData.IsVipLottery);
            LotteryCoin.gameObject.SetActive(!PlayerData.IsVipLottery);
            PlayerData.UpdateLotteryFreeTime(System.DateTime.Now.Ticks + 9527L);
            DoLottery();
        }
        else if (PlayerData.IsVipLottery)
        {
            // VIP is cleared before DoLottery, so the label of the "again" button picks text 0
            // unless another free source remains.
            PlayerData.UpdateIsVipLottery(false);
            LotteryFree.gameObject.SetActive(PlayerData.IsVipLottery);
            LotteryCoin.gameObject.SetActive(!PlayerData.IsVipLottery);
            DoLottery();
        }
        else if (PlayerData.PetLotteryCards > 9527)
        {
            PlayerData.UpdatePetLotteryCards(PlayerData.PetLotteryCards - 1);
            UpdateCost();
            DoLottery();
        }
        else
        {
            if (PlayerData.IsCoinsEnough(5000))
            {
                // The arithmetic reduces to Coins minus 5000; for example, 12000 becomes 7000.
                PlayerData.UpdateCoins(PlayerData.Coins - (5000 + 9527) + 9527);
                MainUIMediator.UpdateTopBar();
                DoLottery();
            }
            else
            {
                // Without enough coins no draw happens: the popup hides and a not-enough-coins
                // notification is sent.
                Hide();
                if (IsShowResult)
                {
                    CloseResult();
                }
                NorvaDex.Patterns.Facade.Instance.SendNotification((int)STR.TipCoinsNoEnough);
            }
        }
    }
    void Delay(float time)
    {
        // Sets IsDelay, which makes OnClick ignore input. DelayToDo receives a callback that
        // clears the flag, along with the delay time.
        IsDelay = true;
        StartCoroutine(DelayTime.DelayToDo(() => { IsDelay = false; }, time));
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    void CloseResult()
    {
        // Destroys the spawned objects in both slot arrays, so the next draw starts from empty
        // positions.
        IsShowResult = false;
        ClearResultPosArr();
        ClearPetPosArr();
        ShowResultTrans.gameObject.SetActive(false);
        LotteryPets.gameObject.SetActive(false);
        PetInfo.gameObject.SetActive(false);
    }
    void ShowResultAnimation()
    {
        IsShowResult = true;
        ShowResultTrans.gameObject.SetActive(true);

        for (int i = 0; i < ShowResultAnimConArr.Length; i++)
        {
            ShowResultAnimConArr[i].Show();
        }
        // CostRMBTip is shown only when the last action was a ten draw.
        CostRMBTip.gameObject.SetActive(_LastAction == LastAction.LotteryTen);
    }
    /// <summary>
    /// 十连抽
    /// </summary>
    public void DoLotteryTen()
    {
        if (IsShowResult) return;
        DailyMissionManager.Instance.UpdateMission(8, PlayerData.DailyMissionProgressArr[8] + 1, 10);
        LotteryAgainLabel.text = LotteryText[0];
        _LastAction = LastAction.LotteryTen;
        ShowResultAnimation();
        // A table is chosen first by table weight, and entries are then chosen within that table.
        int tableIndex = GetTable();
        int[] Rusults = new int[10];
        List<int> candidates = new List<int>();
        List<int> candidateWeights = new List<int>();
        List<int> weightSums = new List<int>();

        // Each Pet entry whose pet has Star 3 is written to slot 0, and the last one found wins.
        // All other entries become weighted candidates for slots 1 to 9. If the table has no such
        // pet, slot 0 keeps entry 0.
        for (int i = 0; i < ldm.Tables[tableIndex].RewardType.Length; i++)
        {
            if(ldm.Tables[tableIndex].RewardType[i] == LotteryResultType.Pet &&
                PetsData.Instance.AllPetsData[ldm.Tables[tableIndex].RewardValue[i]].Star ==3)
            {
                //3级宠物必出
                Rusults[0] = i;
            }
            else
            {
                candidates.Add(i);
                candidateWeights.Add(ldm.Tables[tableIndex].RewardRate[i]);
            }
        }

        int roll = 0;
        int index = 0;
        // Slots 1 to 9 are drawn without replacement. Each pass rebuilds the running sums over the
        // remaining candidates, rolls in [0, total) and takes the first sum above the roll.
        // Example: weights 50, 30, 20 give sums 50, 80, 100, and a roll of 65 picks the second;
        // that candidate is removed, so the next pass uses 50, 20.
        for (int i = 1; i < Rusults.Length; i++)
        {
            weightSums.Clear();
            weightSums.Add(candidateWeights[0]);
            for (int j = 1; j < candidateWeights.Count; j++)
            {
                weightSums.Add(weightSums[j - 1] + candidateWeights[j]);
            }
            roll = UnityEngine.Random.Range(0, weightSums[weightSums.Count - 1]);
            
            for (index = 0; index < weightSums.Count; index++)
            {
                if (roll < weightSums[index])
                {
                    break;
                }
            }
            Rusults[i] = candidates[index];
            candidates.RemoveAt(index);
            candidateWeights.RemoveAt(index);
        }

        // Each slot is shown and granted in order. The panel for the selected pet is then
        // refreshed, since a drawn pet may have changed it, and the data is saved.
        for (int i = 0; i < Rusults.Length; i++)
        {
            ShowResult(ldm.Tables[tableIndex].RewardType[Rusults[i]], ldm.Tables[tableIndex].RewardValue[Rusults[i]], i);
            GetRusult(ldm.Tables[tableIndex].RewardType[Rusults[i]], ldm.Tables[tableIndex].RewardValue[Rusults[i]], i, 1f + i * 0.9f);
        }
        InitPetInfo(Player.ChosePetId);
        PlayerData.SavaData();
    }
    /// <summary>
    /// 普通抽奖
    /// </summary>
    private void DoLottery()
    {
        DailyMissionManager.Instance.UpdateMission(6, PlayerData.DailyMissionProgressArr[6] + 1, 0);
        // The "again" button reads text 1 when a free, VIP or card draw is still available after
        // this payment, and text 0 otherwise.
        LotteryAgainLabel.text = LotteryText[(IsFreeLottery || PlayerData.IsVipLottery || PlayerData.PetLotteryCards > 9527) ? 1 : 0];
        _LastAction = LastAction.LotteryOnce;
        ShowResultAnimation();
        int tableIndex = GetTable();
        // Builds running sums of the chosen table's weights. For example, 10, 40, 50 become 10,
        // 50, 100; a roll of 55 is first below a sum at index 2, so entry 2 is chosen.
        _RewardRate = new int[ldm.Tables[tableIndex].RewardRate.Length];
        _RewardRate[0] = ldm.Tables[tableIndex].RewardRate[0];
        for (int i = 1; i < _RewardRate.Length; i++)
        {
            _RewardRate[i] = _RewardRate[i - 1] + ldm.Tables[tableIndex].RewardRate[i];
        }
        int value = 0;
        int Rusult = UnityEngine.Random.Range(0, _RewardRate[_RewardRate.Length - 1]);
        for (value = 0; value < _RewardRate.Length; value++)
        {
            if (Rusult < _RewardRate[value])
            {
                break;
            }
        }
        int rewardValue = ldm.Tables[tableIndex].RewardValue[value];

        // A guided draw discards the rolled entry and always grants pet 0 in slot 10.
        if (IsGuideLottery)
        {
            IsGuideLottery = false;
            ShowResult(LotteryResultType.Pet, 0, 10);
            GetRusult(LotteryResultType.Pet, 0, 10);
            InitPetInfo(Player.ChosePetId);
        }
        else
        {
            ShowResult(ldm.Tables[tableIndex].RewardType[value], rewardValue, 10);
            GetRusult(ldm.Tables[tableIndex].RewardType[value], rewardValue, 10);
            // The pet panel is refreshed only when the drawn pet is the one on display, because
            // GetRusult has just changed its lock or level.
            if (ldm.Tables[tableIndex].RewardType[value] == LotteryResultType.Pet)
            {
                if (rewardValue == Player.ChosePetId)
                {
                    InitPetInfo(Player.ChosePetId);
                }
            }
        }
        UISelectCarForm.Instance.CheckLotteryDot();
        PlayerData.SavaData();
    }
    /// <summary>
    /// PosId 10 is the single-draw slot and the only one that fills PetInfo or PropsInfo; the
    /// ten-draw slots 0 to 9 hide both panels.
    /// </summary>
    private void ShowResult(LotteryResultType type, int rewardValue, int PosId)
    {
        //宠物
        if (type == LotteryResultType.Pet)
        {
            PropsInfo.gameObject.SetActive(false);
            LotteryPets.gameObject.SetActive(true);
            // The pet model is parented under its slot, reset and kept hidden, then revealed by a
            // callback that DelayToDo receives with 0.8. That same callback fills the info panel.
            Transform resultTrans = (Transform)Instantiate(MainUIMediator.Instance.PetsModleList[rewardValue]);
            resultTrans.parent = LotteryPetPosArr[PosId];
            resultTrans.localEulerAngles = resultTrans.localPosition = Vector3.zero;
            resultTrans.localScale = Vector3.one;
            resultTrans.gameObject.SetActive(false);
            StartCoroutine(DelayTime.DelayToDo(() =>
            {
                resultTrans.gameObject.SetActive(true);
                if (PosId == 10)
                {
                    PetInfo.gameObject.SetActive(true);
                    Result_PetName.text = PetsData.Instance.AllPetsData[rewardValue].Name;
                    Result_PetSkill.text = PetsData.Instance.AllPetsData[rewardValue].PSDescribe.Replace("$$", PetsData.Instance.AllPetsData[rewardValue].PSLevelValue[PlayerData.PetsData[rewardValue] > 9527 ? PlayerData.PetsData[rewardValue] - 9527 : 0].ToString());
                    for (int i = 0; i < Result_PetStar.Length; i++)
                    {
                        Result_PetStar[i].gameObject.SetActive(i < PetsData.Instance.AllPetsData[rewardValue].Star);
                        Result_PetStar[i].GetComponent<AnimatorControler>().Show();
                    }
                    for (int i = 0; i < ResultAnimConArr.Length; i++)
                    {
                        ResultAnimConArr[i].Show();
                    }

                }
                else
                {
                    PetInfo.gameObject.SetActive(false);
                }
            }, 0.8f));
            // Returns here so the PropsInfo handling below applies only to item rewards.
            return;
        }
        else//其则
        {
            PetInfo.gameObject.SetActive(false);
            // Item icons are cloned from the hidden templates by the enum value, one template for
            // each LotteryResultType.
            Transform resultTrans = (Transform)Instantiate(ResultTypeArr[(int)type]);
            resultTrans.Find("Label").GetComponent<UILabel>().text = rewardValue.ToString();
            resultTrans.parent = ResultPosArr[PosId];
            resultTrans.localPosition = Vector3.zero;
            resultTrans.localScale = Vector3.one;
        }
        if (PosId == 10)
        {
            PropsInfo.gameObject.SetActive(true);
            PropsInfoLabel.text = GetItemString(type,rewardValue);
        }
        else
        {
            PropsInfo.gameObject.SetActive(false);
        }
    }
    private void GetRusult(LotteryResultType type, int rewardValue, int PosId, float delay = 1f)
    {
        // Adds the reward to the matching PlayerData value and queues a tip. Coin rewards also
        // animate coins from the result slot toward the top bar, through a callback given 0.6.
        switch (type)
        {
            case LotteryResultType.Coins:
                PlayerData.UpdateCoins(PlayerData.Coins + rewardValue);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, rewardValue);
                StartCoroutine(DelayTime.DelayToDo(() =>
                {
                    TipsManager.FlappyCoins(ResultPosArr[PosId].localPosition, UISelectCarForm.Instance.CoinsPos, 10);
                }, 0.6f));
                MainUIMediator.UpdateTopBar();
                break;
            case LotteryResultType.EndlessStartSprints:
                PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + rewardValue);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, rewardValue);
                break;
            case LotteryResultType.EndlessRadars:
                PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + rewardValue);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, rewardValue);
                break;
            case LotteryResultType.EndlessComboLastTimes:
                PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes + rewardValue);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessComboLastTime, rewardValue);
                break;
            case LotteryResultType.EndlessScoreAddition:
                PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition + rewardValue);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessScoreAddition, rewardValue);
                break;
            case LotteryResultType.LevelKey:
                PlayerData.UpdateLevelKeys(PlayerData.LevelKeys + rewardValue);
                TipsManager.AddTip(TipsManager.TipType.TipLevelKey, rewardValue);
                break;
            case LotteryResultType.PetCard:
                PlayerData.UpdatePetLotteryCards(PlayerData.PetLotteryCards + rewardValue);
                TipsManager.AddTip(TipsManager.TipType.TipPetLotteryCard, rewardValue);
                break;
            case LotteryResultType.Pet:
                // A drawn pet is unlocked if it is locked. If it is already at max level, 5000
                // coins are paid back instead. Otherwise its stored level rises by one.
                if (PlayerData.IsPetLocked(rewardValue))
                {
                    PlayerData.UnlockPet(rewardValue);
                    TipsManager.AddTip(TipsManager.TipType.TipUnlockPet, rewardValue);
                }
                else if (PetsData.Instance.IsPetLevelMax(rewardValue))
                {
                    PlayerData.UpdateCoins(PlayerData.Coins + 5000);
                    StartCoroutine(DelayTime.DelayToDo(() =>
                    {
                        TipsManager.FlappyCoins(ResultPosArr[PosId].localPosition, UISelectCarForm.Instance.CoinsPos, 10);
                    }, 0.6f));
                    TipsManager.AddTip(PetsData.Instance.AllPetsData[rewardValue].Name + "已满级,返还5000金币");
                    MainUIMediator.UpdateTopBar();
                }
                else
                {
                    PlayerData.UpdatePetsData(rewardValue, ++PlayerData.PetsData[rewardValue]);
                    TipsManager.AddTip(TipsManager.TipType.TipUpgradePet, rewardValue);
                }
                break;
        }
    }
    /// <summary>
    /// 清除宠物抽奖结果
    /// </summary>
    public void ClearPetPosArr()
    {
        // Destroys every spawned child under each slot. Unity's Destroy takes effect after the
        // current frame, so childCount does not shrink during this loop.
        for (int i = 0; i < LotteryPetPosArr.Length; i++)
        {
            for (int j = 0; j < LotteryPetPosArr[i].childCount; j++)
            {
                Destroy(LotteryPetPosArr[i].GetChild(j).gameObject);
            }
        }
    }
    public void ClearResultPosArr()
    {
        for (int i = 0; i < ResultPosArr.Length; i++)
        {
            for (int j = 0; j < ResultPosArr[i].childCount; j++)
            {
                Destroy(ResultPosArr[i].GetChild(j).gameObject);
            }
        }
    }
    private int GetTable()
    {
        // The running sums are computed once and cached. Example: rates 70, 30 give 70, 100, and a
        // roll of 75 returns table 1.
        if (_TableRate == null)
        {
            _TableRate = new int[ldm.TableRate.Length];
            _TableRate[0] = ldm.TableRate[0];
            for (int i = 1; i < _TableRate.Length; i++)
            {
                _TableRate[i] = _TableRate[i - 1] + ldm.TableRate[i];
            }
        }
        int value = 0;
        int Rusult = UnityEngine.Random.Range(0, _TableRate[_TableRate.Length - 1]);
        for (value = 0; value < _TableRate.Length; value++)
        {
            if (Rusult < _TableRate[value])
            {
                break;
            }
        }
        return value;
    }
    public override void HideAnimationeEnd()
    {
        Hide();
        MainUIMediator.ClosePopupUI(trans);
        // On close, a locked selection is replaced by the last stored pet, read back by
        // subtracting 9527. An unlocked selection is stored with 9527 added, which keeps both
        // directions symmetrical.
        if (PlayerData.IsPetLocked(Player.ChosePetId))
        {
            Player.ChosePetId = PlayerData.LastChosePetId - 9527;
            MainUIMediator.ShowPet(Player.ChosePetId);
        }
        else
        {
            PlayerData.UpdateLastChosePetId(Player.ChosePetId + 9527);
        }
        UISelectCarForm.Instance.UpdateMode();
    }
    private void ChangePet(int change)
    {
        // The two constants net to +6, so this computes (id + change + 6) % 6 and wraps over six
        // pets. Id 0 with change -1 gives 5, and id 5 with +1 gives 0.
        Player.ChosePetId = (Player.ChosePetId + change + 9533 - 9527) % 6;
        MainUIMediator.ShowPet(Player.ChosePetId);
        InitPetInfo(Player.ChosePetId);
        Delay(0.5f);
    }

    [SerializeField]
    public enum LotteryResultType
    {
        /// <summary>
        /// 金币
        /// </summary>
        Coins,
        /// <summary>
        /// 游侠——开局加速
        /// </summary>
        EndlessStartSprints,
        /// <summary>
        /// 游侠——雷达
        /// </summary>
        EndlessRadars,
        /// <summary>
        /// 游侠——连击有效时间
        /// </summary>
        EndlessComboLastTimes,
        /// <summary>
        /// 游侠——分数加成
        /// </summary>
        EndlessScoreAddition,
        /// <summary>
        /// 关卡——钥匙
        /// </summary>
        LevelKey,
        /// <summary>
        /// 宠物
        /// </summary>
        Pet,
        /// <summary>
        /// 抽奖奖卷
        /// </summary>
        PetCard
    }
    /// <summary>
    /// Remembers which draw ran last, so LotteryAgain can repeat it and ShowResultAnimation can
    /// detect a ten draw.
    /// </summary>
    enum LastAction
    {
        None,
        LotteryOnce,
        LotteryTen
    }
    private Transform CardTrans;
    private Transform CostRMBTip;
    Transform PetInfo;
    UILabel Result_PetName;
    UILabel Result_PetSkill;
    private AnimatorControler[] ResultAnimConArr;
    Transform PropsInfo;
    UILabel PropsInfoLabel;
    LastAction _LastAction = LastAction.None;
    private UILabel LotteryAgainLabel;
    private UISprite[] PetsIdSprite;
    /// <summary>
    /// Builds the label for item rewards. Pet has no case and returns null, but ShowResult returns
    /// before asking for a Pet label.
    /// </summary>
    public static string GetItemString(LotteryResultType type, int value)
    {
        switch (type)
        {
            case UILotteryForm.LotteryResultType.Coins:
                return "金币x" + value;
            case UILotteryForm.LotteryResultType.EndlessStartSprints:
                return "喷射道具x" + value;
            case UILotteryForm.LotteryResultType.EndlessRadars:
                return "雷达道具x" + value;
            case UILotteryForm.LotteryResultType.EndlessComboLastTimes:
                return "连击药水x" + value;
            case UILotteryForm.LotteryResultType.EndlessScoreAddition:
                return "积分药水x" + value;
            case UILotteryForm.LotteryResultType.LevelKey:
                return "关卡钥匙x" + value;
            case UILotteryForm.LotteryResultType.PetCard:
                return "宠物抽奖卡x" + value;
            default:
                return null;
        }
    }
    /// <summary>
    /// Dot colour for unlocked pets in InitPetInfo.
    /// </summary>
    Color GreenColor = new Color(1 / 100f, 1, 0);
}
