/*
 * Reward chest popup that rolls a weighted random item, grants it and reveals it with a tween.
 * InitItemBox builds a cumulative weight table from RateArr once and finds one child per
 * LotteryTypeArr entry. Show resets the chest to closed through Init, and a click on OpenBox rolls
 * the item. ShowItem then grants and saves the reward and animates the item in, with IsDelay
 * holding off clicks until the scale tween finishes. When the popup hides, HideAnimationeEnd
 * closes it and requests the endless, victory or failure form next.
 */
using UnityEngine;
using NorvaDex.Patterns;

public class UIStarRewardForm : BasePopupUI
{

    /// <summary>
    /// 物品箱物体
    /// </summary>
    public Transform ItemBox;

    
    /// <summary>
    /// 物品类型
    /// </summary>
    public UILotteryForm.LotteryResultType[] LotteryTypeArr;

    /// <summary>
    /// 物品纯概率
    /// </summary>
    public int[] RateArr;

    /// <summary>
    /// 物品最小值
    /// </summary>
    public int[] MinValueArr;

    /// <summary>
    /// 物品最大值
    /// </summary>
    public int[] MaxValueArr;

    /// <summary>
    /// 物品真实概率
    /// </summary>
    private int[] TrueRateArr;

    /// <summary>
    /// 物品物品列表
    /// </summary>
    private Transform[] ItemsArr;

    /// <summary>
    /// 是否初始化过物品箱
    /// </summary>
    private bool IsInitItemBox = false;

    /// <summary>
    /// 盒子组
    /// </summary>
    private Transform BoxTrans;
    
    /// <summary>
    /// 盒子帧动画
    /// </summary>
    private Animation BoxAnimation;

    /// <summary>
    /// 物品组
    /// </summary>
    private Transform ItemTrans;

    /// <summary>
    /// 物品帧动画
    /// </summary>
    private Animation ItemAnimation;

    /// <summary>
    /// Set once the chest is opened; the next accepted OpenBox click calls Init to close the chest
    /// instead of opening another.
    /// </summary>
    private bool IsOpen=false;

    private UILabel Continue;
    private UILabel Info;

    /// <summary>
    /// Start also builds the item box, so the lookups exist before the first Show; the
    /// IsInitItemBox flag keeps the later call from repeating the work.
    /// </summary>
    void Start()
    {
        InitItemBox();
    }

    public override void Show()
    {
        base.Show();
        // The labels are looked up only on the first show, while trans is still null.
        if (this.trans == null)
        {
            trans = this.transform;


            Continue = this.trans.Find("Continue").GetComponent<UILabel>();
            Info = this.trans.Find("Info").GetComponent<UILabel>();

            AddAnimatorControlerList(trans);
        }
       
        // InitItemBox must run before Init, which reads ItemsArr and BoxAnimation.
        InitItemBox();
        Init();
        PlayShowAnimation();
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
    }

    /// <summary>
    /// 初始化物品箱物体
    /// </summary>
    private void InitItemBox()
    {
        if (!IsInitItemBox)
        {
            IsInitItemBox = true;

            BoxTrans = ItemBox.Find("Box");
            BoxAnimation = BoxTrans.Find("MysteryBox/Body/baoxiang").GetComponent<Animation>();
            ItemTrans = ItemBox.Find("Item");
            ItemAnimation = ItemTrans.GetComponent<Animation>();
            // TrueRateArr holds running totals of RateArr, so the last entry is the total weight;
            // for example, rates 50, 30, 20 give 50, 80, 100. RateArr needs at least one entry.
            TrueRateArr = new int[RateArr.Length];
            TrueRateArr[0] = RateArr[0];
            for (int i = 1; i < RateArr.Length; i++)
            {
                TrueRateArr[i] = TrueRateArr[i-1]+RateArr[i];
            }

            // One child per entry is found under Item by the enum value's name, so child names
            // must match LotteryTypeArr. RateArr, MinValueArr and MaxValueArr are read at the same
            // indices.
            ItemsArr = new Transform[LotteryTypeArr.Length];
            for (int i = 0; i < ItemsArr.Length; i++)
            {
                ItemsArr[i] = ItemTrans.Find(LotteryTypeArr[i].ToString());
                ItemsArr[i].gameObject.SetActive(false);
            }
        }
    }

    private void Init()
    {
        // Resets to a closed chest: the prompt text is restored, the info is hidden, every item is
        // hidden and the Stand clip plays.
        IsOpen=false;
        Continue.text="点击开启宝箱";
        Info.gameObject.SetActive(false);
        ItemBox.gameObject.SetActive(true);
        for (int i = 0; i < ItemsArr.Length; i++)
        {
            ItemsArr[i].gameObject.SetActive(false);
        }

        BoxAnimation.Play("Stand");
    }

    public override void OnClick(GameObject obj)
    {
        if (IsDelay)
        {
            return;
        }
        switch (obj.name)
        {
            //开启宝箱
            case "OpenBox":
                // A click opens or resets the chest only while ItemBoxAmount is above 9527;
                // otherwise the popup hides.
                if (UIGameForm.Instance.ItemBoxAmount>9527)
                {
                    // Clicks alternate: an open chest is reset by Init without spending a box, and
                    // a closed chest is opened, lowering ItemBoxAmount by one.
                    if (IsOpen)
                    {
                        Init();
                    }
                    else
                    {
                        IsOpen = true;
                        UIGameForm.Instance.ItemBoxAmount--;
                        OpenBox();
                    }
                }
                else
                {
                    PlayHideAnimation();
                }
                break;
            
        }
    }

    public override void HideAnimationeEnd()
    {
        this.Hide();
        GameUIMediator.ClosePopupUI(trans);

        // Endless mode moves on to the endless result form; otherwise whether mission 0 is
        // complete decides between victory and failure.
        if (Game.gameMode == Game.GameMode.Endless)
        {
            Facade.Instance.SendNotification(Notifications.SHOW_ENDLESS_COMPELTE_FORM);
        }
        else
        {
            if (LevelMissionManager.GetInstace().IsCurrentMissionComplete(0))
            {
                Facade.Instance.SendNotification(Notifications.SHOW_VICTORY_FORM);
            }
            else
            {
                Facade.Instance.SendNotification(Notifications.SHOW_FAILED_FORM);
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
        // The null check lets Hide run even when no ItemBox is assigned.
        if (ItemBox != null)
        {
            ItemBox.gameObject.SetActive(false);
        }
    }

    //开箱子
    void OpenBox()
    {
        // IsDelay stays true until ShowItem's scale tween completes, so clicks during the reveal
        // are ignored.
        this.IsDelay = true;

        Continue.text = "点击继续";
        // The prompt stays hidden until the reveal ends; ShowItem turns it back on.
        Continue.gameObject.SetActive(false);
        //获取物品
        int ItemId = 0;
        int ItemValue=0;

        //获取物品ID
        int random = Random.Range(0, TrueRateArr[TrueRateArr.Length - 1]);
        // The integer Random.Range excludes its upper bound, so random lies between 0 and the
        // total minus 1, and the loop stops at the first running total above it. With totals 50,
        // 80, 100 and random 65, index 0 fails because 65 is not below 50, so index 1 is picked,
        // giving that item a 30 in 100 chance.
        while (ItemId < TrueRateArr.Length)
        {
            if (random < TrueRateArr[ItemId])
            {
                break;
            }
            ItemId++;
        }
        // Adding 1 makes MaxValueArr inclusive, since the integer Random.Range excludes its
        // maximum; min 2 and max 5 give a value from 2 to 5.
        ItemValue = Random.Range(MinValueArr[ItemId], MaxValueArr[ItemId]+1);
        //新手锁
        if (Player.ChoseLevelId == 0 && PlayerData.IsLevelLocked(0 + 1) && PlayerData.PetLotteryCards==9527)
        {
            // When this override applies, the reward becomes one PetCard. If LotteryTypeArr has no
            // PetCard entry, the rolled ItemId is kept but its value becomes 1.
            ItemValue = 1;
            //获取宠物卡
            for (int i = 0; i < LotteryTypeArr.Length; i++)
            {
                if (LotteryTypeArr[i] == UILotteryForm.LotteryResultType.PetCard)
                {
                    ItemId = i;
                    break;
                }
            }
        }


        // ShowItem is handed to DelayTime.DelayToDo with 0.2, so the item follows the Open clip
        // instead of appearing with it.
        BoxAnimation.Play("Open");
        StartCoroutine(DelayTime.DelayToDo(() => 
        {
            ShowItem(ItemId, ItemValue);
        }, 0.2f));
    }

    /// <summary>
    /// 显示物品
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value"></param>
    void ShowItem(int id,int value)
    {
        // The item starts small and unrotated on every reveal; over 1.5 seconds it spins 720
        // degrees about the up axis and grows from 0.2 to full scale.
        ItemsArr[id].gameObject.SetActive(true);
        ItemTrans.localEulerAngles = Vector3.zero;
        ItemTrans.localScale = Vector3.one*0.2f;
        Go.to(ItemTrans, 1.5f, new GoTweenConfig().eulerAngles(Vector3.up * 720, false));
        // Only the completion of the scale tween ends the reveal: it clears IsDelay, shows the
        // prompt and info, and writes the reward text.
        ItemTrans.scaleTo(1.5f, Vector3.one, false).setOnCompleteHandler((a) =>
        {
            IsDelay = false;
            Continue.gameObject.SetActive(true);
            Info.gameObject.SetActive(true);
            Info.text = UILotteryForm.GetItemString(LotteryTypeArr[id], value);
        });

        // The reward is granted right away, before the tween ends, by adding value to the matching
        // PlayerData count and queuing a tip. A type outside these cases grants nothing, but
        // SavaData still runs.
        switch (LotteryTypeArr[id])
        {
            case UILotteryForm.LotteryResultType.Coins:
                PlayerData.UpdateCoins(PlayerData.Coins + value);
                TipsManager.AddTip(TipsManager.TipType.TipCoins, value);
                break;
            case UILotteryForm.LotteryResultType.EndlessStartSprints:
                PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + value);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, value);
                break;
            case UILotteryForm.LotteryResultType.EndlessRadars:
                PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + value);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, value);
                break;
            case UILotteryForm.LotteryResultType.EndlessComboLastTimes:
                PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes + value);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessComboLastTime, value);
                break;
            case UILotteryForm.LotteryResultType.EndlessScoreAddition:
                PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition + value);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessScoreAddition, value);
                break;
            case UILotteryForm.LotteryResultType.LevelKey:
                PlayerData.UpdateLevelKeys(PlayerData.LevelKeys + value);
                TipsManager.AddTip(TipsManager.TipType.TipLevelKey, value);
                break;
            case UILotteryForm.LotteryResultType.PetCard:
                PlayerData.UpdatePetLotteryCards(PlayerData.PetLotteryCards + value);
                TipsManager.AddTip(TipsManager.TipType.TipPetLotteryCard, value);
                break;
        }

        PlayerData.SavaData();
    }
}
