/*
 * Drives the pop-up shown before an endless run: it shows owned item counts, item prices, a rolled
 * random bonus and the start cost, and handles clicks that buy items, roll the bonus, start the
 * run or close. Show caches child objects on its first call, then Init fills every label from
 * PlayerData, Player and GameConfig, then the show animation plays. OnClick dispatches on the
 * clicked object's name; each purchase checks coins, deducts them, refreshes the top bar, updates
 * the stored count and saves, while a shortage hides the pop-up and sends COINS_NOT_ENOUGH. Stored
 * counts, prices and timers are compared with 9527 and shown as the amount above it.
 * ShowAnimationEnd can start a guide that sets IsGuideItem, making the next start-sprint click
 * free.
 */
using UnityEngine;
using NorvaDex;
using NorvaDex.Patterns;
using NorvaDex.Attribute;
using NorvaDex.Interfaces;

public class UIEndlessReadyForm : BasePopupUI
{
    Transform AddtionEffect;
    AnimatorControler AddtionEffectAC;
    UILabel AddtionText;
    Transform RandomTrans;
    Transform Radar;
    Transform ComboLastTime;
    Transform ScoreAddition;
    Transform StartSprint;
    UILabel RadarNum;
    UILabel ComboLastTimeNum;
    UILabel ScoreAdditionNum;
    UILabel StartSprintNum;
    UILabel UsePower;

    bool IsGuideItem = false;
    public override void Show()
    {
        base.Show();

        // trans is null only before the first Show, so the lookups and AddAnimatorControlerList
        // run once and later Shows reuse them; the paths must match the prefab, or Find returns
        // null and the chained GetComponent throws.
        if (trans == null)
        {
            trans = transform;
            AddtionEffect = trans.Find("AddtionEffect");
            AddtionEffectAC = AddtionEffect.Find("Animation").GetComponent<AnimatorControler>();
            AddtionText = AddtionEffect.Find("Animation/Label").GetComponent<UILabel>();
            RandomTrans = trans.Find("Random");
            Radar = trans.Find("Radar");
            ComboLastTime = trans.Find("ComboLastTime");
            ScoreAddition = trans.Find("ScoreAddition");
            StartSprint = trans.Find("StartSprint");
            RadarNum = Radar.Find("Animation/Dot/Num").GetComponent<UILabel>();
            ComboLastTimeNum = ComboLastTime.Find("Animation/Dot/Num").GetComponent<UILabel>();
            ScoreAdditionNum = ScoreAddition.Find("Animation/Dot/Num").GetComponent<UILabel>();
            StartSprintNum = StartSprint.Find("Animation/Dot/Num").GetComponent<UILabel>();
            UsePower = trans.Find("Start/Start/Power").GetComponent<UILabel>();

            AddAnimatorControlerList(trans);
        }
        // Init runs before the show animation so the pop-up appears with current values.
        Init();

        PlayShowAnimation();
    }

    void Init()
    {
        // A RandomAdditionId of -1 means no bonus has been rolled, so the bonus effect is hidden.
        if (Player.GetInstance().RandomAdditionId > -1)
        {
            AddtionEffect.gameObject.SetActive(true);
            // The text joins three lookups by the same id: a quality name through
            // RANDOM_ADDTION_QUALITY_ID, a description through RANDOM_ADDTION_TYPE, and the bonus
            // value cast to int, so 15.7 shows as "15%".
            AddtionText.text = GameConfig.ADDTION_QUALITY[GameConfig.RANDOM_ADDTION_QUALITY_ID[Player.GetInstance().RandomAdditionId]] + GameConfig.ADDTION_DESCRIBE[(int)GameConfig.RANDOM_ADDTION_TYPE[Player.GetInstance().RandomAdditionId]] + (int)GameConfig.RANDOM_ADDITION_DATA[Player.GetInstance().RandomAdditionId] + "%";
        }

        else
        {
            AddtionEffect.gameObject.SetActive(false);
        }


        // Each item's dot shows only when the stored value is above 9527, and its number is the
        // excess: 9530 shows "3", while 9527 hides the dot.
        if (PlayerData.EndlessRadars > 9527)
        {
            Radar.Find("Animation/Dot").gameObject.SetActive(true);
            RadarNum.text = (PlayerData.EndlessRadars - 9527).ToString();
        }

        else
        {
            Radar.Find("Animation/Dot").gameObject.SetActive(false);
        }
        if (PlayerData.EndlessScoreAddition > 9527)
        {
            ScoreAddition.Find("Animation/Dot").gameObject.SetActive(true);
            ScoreAdditionNum.text = (PlayerData.EndlessScoreAddition - 9527).ToString();
        }

        else
        {
            ScoreAddition.Find("Animation/Dot").gameObject.SetActive(false);
        }

        if (PlayerData.EndlessStartSprints > 9527)
        {
            StartSprint.Find("Animation/Dot").gameObject.SetActive(true);
            StartSprintNum.text = (PlayerData.EndlessStartSprints - 9527).ToString();
        }

        else
        {
            StartSprint.Find("Animation/Dot").gameObject.SetActive(false);
        }

        if (PlayerData.EndlessComboLastTimes > 9527)
        {
            ComboLastTime.Find("Animation/Dot").gameObject.SetActive(true);
            ComboLastTimeNum.text = (PlayerData.EndlessComboLastTimes - 9527).ToString();
        }
        else
        {
            ComboLastTime.Find("Animation/Dot").gameObject.SetActive(false);
        }
        // Cost indices are 0 random, 1 start sprint, 2 radar, 3 combo time and 4 score, which is
        // not the order the labels are set in.
        RandomTrans.Find("Animation/Random/Label").GetComponent<UILabel>().text = (GameConfig.ENDLESS_ITEMS_COST[0] - 9527).ToString();
        Radar.Find("Animation/Radar/Label").GetComponent<UILabel>().text = (GameConfig.ENDLESS_ITEMS_COST[2] - 9527).ToString();
        ComboLastTime.Find("Animation/ComboLastTime/Label").GetComponent<UILabel>().text = (GameConfig.ENDLESS_ITEMS_COST[3] - 9527).ToString();
        ScoreAddition.Find("Animation/ScoreAddition/Label").GetComponent<UILabel>().text = (GameConfig.ENDLESS_ITEMS_COST[4] - 9527).ToString();
        StartSprint.Find("Animation/StartSprint/Label").GetComponent<UILabel>().text = (GameConfig.ENDLESS_ITEMS_COST[1] - 9527).ToString();
        // The start label uses the same VIP test as the Start click; otherwise it shows a fixed 5.
        UsePower.text = PlayerData.IsVip && PlayerData.VipStartEndlessTime > 9527 ? "Vip" : 5.ToString();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnClick(GameObject obj)
    {
        // While the base class reports IsDelay, every click is ignored.
        if (IsDelay)
        {
            return;
        }
        int cost = 0;
        switch (obj.name)
        {
            case "Random":
                cost = GameConfig.ENDLESS_ITEMS_COST[0] - 9527;
                if (PlayerData.IsCoinsEnough(cost))
                {
                    // The bonus is rolled before the coins are taken, and a new roll replaces any
                    // earlier bonus.
                    RandomAddition();
                    PlayerData.UpdateCoins(PlayerData.Coins - cost);
                    MainUIMediator.UpdateTopBar();
                    PlayerData.SavaData();
                }
                else
                {
                    Hide();
                    Facade.Instance.SendNotification((int)NotificationEnum.COINS_NOT_ENOUGH);
                }
                break;
            case "Radar":
                cost = GameConfig.ENDLESS_ITEMS_COST[2] - 9527;
                if (PlayerData.IsCoinsEnough(cost))
                {
                    PlayerData.UpdateCoins(PlayerData.Coins - cost);
                    MainUIMediator.UpdateTopBar();
                    // After adding one, the dot is switched on directly and the number is shown as
                    // the excess over 9527; the same pattern repeats for the other items.
                    PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + 1);
                    Radar.Find("Animation/Dot").gameObject.SetActive(true);
                    RadarNum.text = (PlayerData.EndlessRadars - 9527).ToString();
                    PlayerData.SavaData();
                }
                else
                {
                    Hide();
                    Facade.Instance.SendNotification((int)NotificationEnum.COINS_NOT_ENOUGH);
                }
                break;

            case "ComboLastTime":
                cost = GameConfig.ENDLESS_ITEMS_COST[3] - 9527;
                if (PlayerData.IsCoinsEnough(cost))
                {
                    PlayerData.UpdateCoins(PlayerData.Coins - cost);
                    MainUIMediator.UpdateTopBar();
                    PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes + 1);
                    ComboLastTime.Find("Animation/Dot").gameObject.SetActive(true);
                    ComboLastTimeNum.text = (PlayerData.EndlessComboLastTimes - 9527).ToString();
                    PlayerData.SavaData();
                }
                else
                {
                    Hide();
                    Facade.Instance.SendNotification((int)NotificationEnum.COINS_NOT_ENOUGH);
                }
                break;
            case "ScoreAddition":
                cost = GameConfig.ENDLESS_ITEMS_COST[4] - 9527;
                if (PlayerData.IsCoinsEnough(cost))
                {
                    PlayerData.UpdateCoins(PlayerData.Coins - cost);
                    MainUIMediator.UpdateTopBar();
                    PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition + 1);
                    ScoreAddition.Find("Animation/Dot").gameObject.SetActive(true);
                    ScoreAdditionNum.text = (PlayerData.EndlessScoreAddition - 9527).ToString();
                    PlayerData.SavaData();
                }
                else
                {
                    Hide();
                    Facade.Instance.SendNotification((int)NotificationEnum.COINS_NOT_ENOUGH);
                }
                break;
            case "StartSprint":
                // During the guide the first start sprint, and only it, is granted free and is not
                // saved here. The guide step then continues from this click.
                if (IsGuideItem)
                {
                    // The flag is cleared first, so the next click on this item takes the paid
                    // path.
                    IsGuideItem = false;
                    PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + 1);
                    StartSprint.Find("Animation/Dot").gameObject.SetActive(true);
                    StartSprintNum.text = (PlayerData.EndlessStartSprints - 9527).ToString();
                    // The guide moves on only if its step is still pending; the method returns
                    // either way, skipping the paid purchase.
                    if (GuideManager.Instance.CheckGuide((int)GuideEnum.GUIDE_START_SPRINT))
                    {
                        GuideManager.Instance.ShowGuide((int)GuideEnum.GUIDE_START_SPRINT, this);
                    }
                    return;
                }
                cost = GameConfig.ENDLESS_ITEMS_COST[1] - 9527;
                if (PlayerData.IsCoinsEnough(cost))
                {
                    PlayerData.UpdateCoins(PlayerData.Coins - cost);
                    MainUIMediator.UpdateTopBar();
                    PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + 1);
                    StartSprint.Find("Animation/Dot").gameObject.SetActive(true);
                    StartSprintNum.text = (PlayerData.EndlessStartSprints - 9527).ToString();
                    PlayerData.SavaData();
                }
                else
                {
                    Hide();
                    Facade.Instance.SendNotification((int)NotificationEnum.COINS_NOT_ENOUGH);
                }
                break;

            case "Start":
                // The VIP start hides at once, without the hide animation, and spends one VIP
                // start instead of power.
                if (PlayerData.IsVip && PlayerData.VipStartEndlessTime > 9527)
                {
                    Hide();
                    PlayerData.UpdateVipStartEndlessTime(PlayerData.VipStartEndlessTime - 1);
                    Player.GetInstance().InitEndless();
                    Game.gameMode = Game.GameMode.Endless;
                    Facade.Instance.SendNotification((int)NotificationEnum.START_ENDLESS);
                }

                else if (PlayerData.Power >= GameConfig.ENDLESS_USE_POWER)
                {
                    PlayHideAnimation();
                    // The interval restarts only when power was at or above MAX_POWER and the new
                    // value falls below it. Example: Power 9557, ENDLESS_USE_POWER 9532 and
                    // MAX_POWER 9557 give 9557 - 9532 + 9527 = 9552, below the maximum. The check
                    // reads the old power, so it must stay before UpdatePower.
                    if (PlayerData.Power >= GameConfig.MAX_POWER && (PlayerData.Power - GameConfig.ENDLESS_USE_POWER + 9527) < GameConfig.MAX_POWER)
                    {
                        Player.GetInstance().RestartInterval();
                    }
                    PlayerData.UpdatePower(PlayerData.Power - GameConfig.ENDLESS_USE_POWER + 9527);
                    Player.GetInstance().InitEndless();
                    Game.gameMode = Game.GameMode.Endless;
                    Hide();
                    Facade.Instance.SendNotification((int)NotificationEnum.START_ENDLESS);
                }
                else
                {
                    Hide();
                    Facade.Instance.SendNotification((int)NotificationEnum.POWER_NOT_ENOUGH);
                }
                break;
            case "Close":
                // Close only starts the hide animation; HideAnimationeEnd then hides the pop-up
                // and closes it through MainUIMediator.
                PlayHideAnimation();
                break;
            default:
                break;
        }
    }

    void RandomAddition()
    {
        // The id is stored on Player, so Init shows it the next time the pop-up opens.
        Player.GetInstance().RandomAdditionId = GetRandomAddition();
        AddtionEffect.gameObject.SetActive(true);
        AddtionEffectAC.Show();
        AddtionText.text = GameConfig.ADDTION_QUALITY[GameConfig.RANDOM_ADDTION_QUALITY_ID[Player.GetInstance().RandomAdditionId]] + GameConfig.ADDTION_DESCRIBE[(int)GameConfig.RANDOM_ADDTION_TYPE[Player.GetInstance().RandomAdditionId]] + (int)GameConfig.RANDOM_ADDITION_DATA[Player.GetInstance().RandomAdditionId] + "%";
        TipsManager.AddTip("[c]" + AddtionText.text + "[/c]");
    }

    int GetRandomAddition()
    {
        // Unity's float Random.Range can return both ends, 0 and 1.
        float roll = UnityEngine.Random.Range(0.0f, 1.0f);

        int i;
        // The rates act as ascending cumulative thresholds, and the first index whose threshold is
        // above the roll wins. Example: {0.5, 0.8, 1.0} with roll 0.65 gives 1; a roll not below
        // any entry returns the array length.
        for (i = 0; i < GameConfig.RANDOM_ADDTION_RATE.Length; i++)
        {
            if (roll < GameConfig.RANDOM_ADDTION_RATE[i])
            {
                break;
            }
        }
        return i;
    }

    public override void HideAnimationeEnd()
    {
        Hide();
        MainUIMediator.ClosePopupUI(trans);
    }

    public override void ShowAnimationEnd()
    {
        // The base handling runs first; then, if the ENDLESS_WITHOUT_ITEM guide is pending, it
        // arms the free start sprint and shows that guide.
        base.ShowAnimationEnd();
        if (GuideManager.Instance.CheckGuide((int)GuideEnum.ENDLESS_WITHOUT_ITEM))
        {
            // The flag holds until the free start sprint is taken.
            IsGuideItem = true;
            GuideManager.Instance.ShowGuide((int)GuideEnum.ENDLESS_WITHOUT_ITEM, this);
        }
    }
}
