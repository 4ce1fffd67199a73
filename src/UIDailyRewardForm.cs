/*
 * Shows the 30-day sign-in calendar popup, grants the current day's reward after checking server
 * time, and hands out two once-per-day coin bonuses to VIP players. Show looks up the child
 * objects once, then Init redraws the calendar from PlayerData each time the popup opens. Pressing
 * Sign runs CheckReward, and GetServerTimeSuccess or GetServerTimeFailed handle the outcome; only
 * a success with a newer server day calls GetReward, which pays out and advances the stored
 * progress. IsDelay is set during tweens, and OnClick ignores input while it is true. Stored days
 * and progress carry an added 9527 that the code subtracts before use.
 */
using UnityEngine;
using Prime31.GoKitLite;
using System;
using NorvaDex.Interfaces;
using NorvaDex.Patterns;

public class UIDailyRewardForm : BasePopupUI
{
    /// <summary>
    /// Day label template; Insert(2, n) places the number between the two spaces, so day 5 gives 第
    /// 5 天.
    /// </summary>
    private static string TOTAL_SIGN_STR = "第  天";

    /// <summary>
    /// Sizes DateList and is the modulus used to wrap progress, so DAILY_REWARD_DATA needs at least
    /// this many rows.
    /// </summary>
    int totaldays = 30;//奖励配置总天数
    /// <summary>
    /// Calendar cells HeadBar/Coins1..Coins30; index 0 is day 1.
    /// </summary>
    private Transform[] DateList;

    private Transform Reward;
    private UILabel RewardCoinsNum;
    private UILabel RewardEndlessStartSprintsNum;
    private UILabel RewardEndlessRadarsNum;
    private UILabel RewardEndlessComboLastTimesNum;
    private UILabel RewardEndlessScoreAdditionNum;
    private UILabel RewardCar3Num;

    /// <summary>
    /// Set from the local-day check in Show and cleared by GetReward, so a second Sign press after
    /// a claim does nothing.
    /// </summary>
    bool CanGetReward;
    /// <summary>
    /// Progress is the zero-based day index Init draws; ShowRewardId is the day whose tip is open,
    /// or -1 when none is.
    /// </summary>
    private int Progress, ShowRewardId = -1;

    private Transform SignProgress;
    private UILabel SignProgressLab;

    Transform Connecting;
    UILabel ConnectingText;

    Transform Tips;
    UISprite TipsSprite;

    /// <summary>
    /// Rows inside the Tips board; ShowTips hides all of them except Coins, and ShowRwardNum
    /// reveals the ones a day contains.
    /// </summary>
    private Transform Coins, EndlessStartSprints, EndlessRadars, EndlessScoreAddition, EndlessComboLastTimes, Car3;
    private UILabel CoinsNum, EndlessStartSprintsNum, EndlessRadarsNum, EndlessScoreAdditionNum, EndlessComboLastTimesNum, Car3Num;

    public override void Show()
    {
        base.Show();
        // Blocks OnClick while the popup opens.
        IsDelay = true;

        // Lookups run only on the first Show; every path must exist in the prefab or the
        // GetComponent calls throw on a null Transform.
        if (trans == null)
        {
            trans = transform;

            DateList = new Transform[totaldays];
            for (int i = 0; i < totaldays; i++)
            {
                // Cell names are one-based, matching the Coins1..Coins30 names that OnClick maps
                // back with i - 1.
                DateList[i] = trans.Find("HeadBar/Coins" + (i + 1));
            }

            //奖励
            Reward = trans.Find("Reward");
            RewardCoinsNum = Reward.Find("Coins/Num").GetComponent<UILabel>();
            RewardEndlessStartSprintsNum = Reward.Find("EndlessStartSprints/Num").GetComponent<UILabel>();
            RewardEndlessRadarsNum = Reward.Find("EndlessRadars/Num").GetComponent<UILabel>();
            RewardEndlessComboLastTimesNum = Reward.Find("EndlessComboLastTimes/Num").GetComponent<UILabel>();
            RewardEndlessScoreAdditionNum = Reward.Find("EndlessScoreAddition/Num").GetComponent<UILabel>();
            RewardCar3Num = Reward.Find("Car3/Num").GetComponent<UILabel>();

            //签到进度
            SignProgress = trans.Find("SignProgress");
            SignProgressLab = SignProgress.Find("SignProgress/Label").GetComponent<UILabel>();

            //连接服务器提示
            Connecting = trans.Find("Connecting");
            ConnectingText = Connecting.Find("Text").GetComponent<UILabel>();

            //奖励小提示板
            Tips = trans.Find("Tips");
            TipsSprite = Tips.GetComponent<UISprite>();
            Coins = Tips.Find("Coins");
            EndlessStartSprints = Tips.Find("EndlessStartSprints");
            EndlessRadars = Tips.Find("EndlessRadars");
            EndlessScoreAddition = Tips.Find("EndlessScoreAddition");
            EndlessComboLastTimes = Tips.Find("EndlessComboLastTimes");
            Car3 = Tips.Find("Car3");
            CoinsNum = Coins.Find("Label").GetComponent<UILabel>();
            EndlessStartSprintsNum = EndlessStartSprints.Find("Label").GetComponent<UILabel>();
            EndlessRadarsNum = EndlessRadars.Find("Label").GetComponent<UILabel>();
            EndlessScoreAdditionNum = EndlessScoreAddition.Find("Label").GetComponent<UILabel>();
            EndlessComboLastTimesNum = EndlessComboLastTimes.Find("Label").GetComponent<UILabel>();
            Car3Num = Car3.Find("Label").GetComponent<UILabel>();

            AddAnimatorControlerList(trans);
        }

        // Must be set before Init, which reads it to choose the highlighted day and to show or
        // hide Sign.
        CanGetReward = CanGetDailyReward();

        Init();

        PlayShowAnimation();
    }
    private void Init()
    {
        // Any tip left open from the last visit is dismissed.
        ShowRewardId = -1;

        Tips.gameObject.SetActive(false);

        //是否签到了
        Progress = PlayerData.DailyRewardProgress - 9527;
        // After a full cycle the stored index wraps to 0; if today is already signed, 0 becomes (0
        // + 30) % 31 = 30, so all 30 cells show as collected and the marker lands on day 30.
        Progress = (Progress == 0 && !CanGetReward) ? (Progress + 30) % 31 : Progress;

        // Cells before Progress are collected: rows whose column 0 is 0 get the bright coin
        // sprite, others get their Package animator running; later cells get the grey sprite or a
        // stopped animator.
        for (int i = 0; i < DateList.Length; i++)
        {
            if (GameConfig.DAILY_REWARD_DATA[i, 0] == 0)
            {
                if (i < Progress)
                    DateList[i].GetComponent<UISprite>().spriteName = "datou_0078_coins";
                else
                    DateList[i].GetComponent<UISprite>().spriteName = "datou_0078_coinhui";
            }
            else
            {
                DateList[i].Find("Package").GetComponent<Animator>().enabled = (i < Progress);
            }
        }

        // The Sign button exists only while today's reward is unclaimed.
        trans.Find("Sign").gameObject.SetActive(CanGetReward);

        // When unclaimed, the marker and highlight sit on the pending cell Progress, labelled
        // Progress + 1; for example, index 4 shows day 5.
        if (CanGetReward)
        {
            SignProgressLab.text = TOTAL_SIGN_STR.Insert(2, (Progress + 1).ToString());

            SignProgress.localPosition = DateList[Progress].localPosition + new Vector3(0f, 100, 0f);

            if (GameConfig.DAILY_REWARD_DATA[Progress, 0] == 0)
                DateList[Progress].GetComponent<UISprite>().spriteName = "datou_0078_coins";
            else
                DateList[Progress].Find("Package").GetComponent<Animator>().enabled = true;
        }
        else
        {
            // When claimed, the marker goes on the last collected cell; ((Progress - 1) + 30) % 30
            // keeps the index in range, so Progress 5 uses cell 4 and label 5.
            SignProgressLab.text = TOTAL_SIGN_STR.Insert(2, Progress.ToString());

            SignProgress.localPosition = DateList[((Progress - 1) + totaldays) % totaldays].localPosition + new Vector3(0f, 100, 0f);

            if (GameConfig.DAILY_REWARD_DATA[((Progress - 1) + totaldays) % totaldays, 0] == 0)
                DateList[((Progress - 1) + totaldays) % totaldays].GetComponent<UISprite>().spriteName = "datou_0078_coins";
            else
                DateList[((Progress - 1) + totaldays) % totaldays].Find("Package").GetComponent<Animator>().enabled = true;
        }

        Reward.gameObject.SetActive(false);
        Connecting.gameObject.SetActive(false);

        // Local day count from today's midnight ticks; a VIP slot whose stored day is below today
        // + 9527 can still be claimed, and its CanGet and HaveGot markers are set to match.
        TimeSpan now = new TimeSpan(DateTime.Today.Ticks);

        bool vipRewardEnable = now.TotalDays + 9527 > PlayerData.LastVipRewardDay[0];
        trans.Find("VIPReward/VipReward1/CanGet").gameObject.SetActive(vipRewardEnable);
        trans.Find("VIPReward/VipReward1/HaveGot").gameObject.SetActive(!vipRewardEnable);

        vipRewardEnable = now.TotalDays + 9527 > PlayerData.LastVipRewardDay[1];
        trans.Find("VIPReward/GameObject/VipReward2/CanGet").gameObject.SetActive(vipRewardEnable);
        trans.Find("VIPReward/GameObject/VipReward2/HaveGot").gameObject.SetActive(!vipRewardEnable);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnClick(GameObject obj)
    {
        // Ignores taps while an animation or a server request holds IsDelay.
        if (IsDelay)
            return;

        switch (obj.name)
        {
            case "Close":
                PlayHideAnimation();
                break;
            case "Sign":
                // The local-day check only offers the sign; CheckReward's server-time round trip
                // decides the grant.
                if (CanGetReward)
                    CheckReward();
                break;
            // Closes the reward panel and the popup together after a claim.
            case "CloseReward":
                Reward.gameObject.SetActive(false);
                PlayHideAnimation();
                break;
            case "VipReward1":
                if (!PlayerData.IsVip)
                {
                    // Non-VIP players are sent to the VIP form instead of getting coins.
                    Hide();
                    Facade.Instance.SendNotification(Notifications.SHOW_VIP_FORM);
                }
                else
                {
                    // Each VIP slot pays 500 coins at most once per local day, tracked in its own
                    // LastVipRewardDay entry.
                    TimeSpan now = new TimeSpan(DateTime.Today.Ticks);

                    if (now.TotalDays + 9527 > PlayerData.LastVipRewardDay[0])
                    {
                        PlayerData.UpdateLastVipRewardDay(0, now.TotalDays + 9527);
                        PlayerData.UpdateCoins(PlayerData.Coins + 500);
                        TipsManager.AddTip(TipsManager.TipType.TipCoins, 500);
                        // The start point is the coin icon's position, built by adding the local
                        // positions along its parent chain under the form.
                        TipsManager.FlappyCoins(trans.Find("VIPReward").localPosition + trans.Find("VIPReward/VipReward1").localPosition + trans.Find("VIPReward/VipReward1/Coins28").localPosition,
                                                UISelectCarForm.Instance.CoinsPos, 5);

                        trans.Find("VIPReward/VipReward1/CanGet").gameObject.SetActive(false);
                        trans.Find("VIPReward/VipReward1/HaveGot").gameObject.SetActive(true);

                        MainUIMediator.UpdateTopBar();
                        // Saves after the day and coins are updated, so the claim persists.
                        PlayerData.SavaData();
                    }
                }
                break;
            // Works like VipReward1, but for slot 1 and its deeper hierarchy path.
            case "VipReward2":
                if (!PlayerData.IsVip)
                {
                    Hide();
                    Facade.Instance.SendNotification(Notifications.SHOW_VIP_FORM);
                }
                else
                {
                    TimeSpan nowDay = new TimeSpan(DateTime.Today.Ticks);

                    if (nowDay.TotalDays + 9527 > PlayerData.LastVipRewardDay[1])
                    {
                        PlayerData.UpdateLastVipRewardDay(1, nowDay.TotalDays + 9527);
                        PlayerData.UpdateCoins(PlayerData.Coins + 500);
                        TipsManager.AddTip(TipsManager.TipType.TipCoins, 500);
                        TipsManager.FlappyCoins(trans.Find("VIPReward").localPosition + trans.Find("VIPReward/GameObject").localPosition +
                                                trans.Find("VIPReward/GameObject/VipReward2").localPosition + trans.Find("VIPReward/GameObject/VipReward2/Coins28").localPosition,
                                                UISelectCarForm.Instance.CoinsPos, 5);

                        trans.Find("VIPReward/GameObject/VipReward2/CanGet").gameObject.SetActive(false);
                        trans.Find("VIPReward/GameObject/VipReward2/HaveGot").gameObject.SetActive(true);

                        MainUIMediator.UpdateTopBar();
                        PlayerData.SavaData();
                    }
                }
                break;
            default:
                // Calendar cells Coins1..Coins30 open the tip for day index i - 1; return leaves
                // before the break.
                for (int i = 1; i < 31; i++)
                {
                    if (obj.name == "Coins" + i)
                    {
                        ShowTips(i - 1);
                        return;
                    }
                }
                break;
        }
    }
    public void CheckReward()
    {
        // Shows status string 0 while the server time request is pending.
        ConnectingText.text = GameConfig.CONNECT_SERVER_FAILED_STR[0];
        Connecting.gameObject.SetActive(true);
        IvyFacade.Instance.RequestIvyMSecTime();

        // Input is blocked only for the 0.3 s grow tween, not for the whole request.
        IsDelay = true;
        Connecting.localScale = Vector3.one * 0.1f;
        GoKitLite.instance.scaleTo(Connecting, 0.3f, Vector3.one, 0f, GoKitLiteEasing.Linear.EaseNone, false).setCompletionHandler((target) =>
        {
            IsDelay = false;
        });
    }
    public void GetServerTimeSuccess(string timeStr)
    {
        // Server time is in milliseconds; dividing by 86400000 ms per day gives a whole day count,
        // so 172800000 gives day 2.
        long millisecs = Int64.Parse(timeStr);
        long serverDay = millisecs / 86400000;

        // Only a server day later than the last server-side sign grants the reward; a second sign
        // in the same server day gets status string 2 instead.
        if (serverDay > (PlayerData.HLServer_LastSignDay - 9527))
        {
            Connecting.gameObject.SetActive(false);

            // The reward is granted and the server day recorded only after the shrink tween
            // completes; the scale is then reset for the next CheckReward.
            GoKitLite.instance.scaleTo(Connecting, 0.3f, Vector3.one * 0.1f, 0f, GoKitLiteEasing.Linear.EaseNone, false).setCompletionHandler((target) =>
            {
                Connecting.localScale = Vector3.one;
                GetReward();

                PlayerData.UpdateHLServerLastSignDay((int)serverDay + 9527);
            });
        }
        else
        {
            ConnectingText.text = GameConfig.CONNECT_SERVER_FAILED_STR[2];
            CloseConnecting();
        }
    }
    public void GetServerTimeFailed(string failedCode)
    {
        // int.Parse throws on a code that is not numeric.
        int errorCode = int.Parse(failedCode);

        // Codes 10001 to 10003 share status string 1, 10004 uses string 3, and any other code uses
        // string 4.
        switch (errorCode)
        {
            case 10001:
            case 10002:
            case 10003:
                ConnectingText.text = GameConfig.CONNECT_SERVER_FAILED_STR[1];
                break;
            case 10004:
                ConnectingText.text = GameConfig.CONNECT_SERVER_FAILED_STR[3];
                break;
            default:
                ConnectingText.text = GameConfig.CONNECT_SERVER_FAILED_STR[4];
                break;
        }

        CloseConnecting();
    }
    private void CloseConnecting()
    {
        IsDelay = true;
        // The 3 s delay keeps the message on screen before the panel shrinks; clicks stay blocked
        // until it hides.
        GoKitLite.instance.scaleTo(Connecting, 0.3f, Vector3.one * 0.1f, 3f, GoKitLiteEasing.Linear.EaseNone, false).setCompletionHandler((target) =>
        {
            IsDelay = false;
            Connecting.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Grants the reward for the stored progress row and then advances it, so it must run only once
    /// per successful server check.
    /// </summary>
    private void GetReward()
    {
        Reward.gameObject.SetActive(true);

        // Stops a second Sign press from starting another claim in this session.
        CanGetReward = false;

        // Column 1 minus 9527 is the amount for a single reward, or the pack number 0 to 3 for a
        // gift pack.
        int num = GameConfig.DAILY_REWARD_DATA[PlayerData.DailyRewardProgress - 9527, 1] - 9527;

        // Every optional row starts hidden and the overload reveals only those that are granted;
        // the Coins row is never hidden here.
        trans.Find("Reward/EndlessStartSprints").gameObject.SetActive(false);
        trans.Find("Reward/EndlessRadars").gameObject.SetActive(false);
        trans.Find("Reward/EndlessComboLastTimes").gameObject.SetActive(false);
        trans.Find("Reward/EndlessScoreAddition").gameObject.SetActive(false);
        trans.Find("Reward/Car3").gameObject.SetActive(false);

        switch ((GameConfig.DailyRewardType)GameConfig.DAILY_REWARD_DATA[PlayerData.DailyRewardProgress - 9527, 0])
        {
            case GameConfig.DailyRewardType.Coins:
                trans.Find("Reward/Coins").localPosition = Vector3.zero;

                GetReward(GameConfig.DailyRewardType.Coins, num);
                break;
            case GameConfig.DailyRewardType.GiftPacks:
                // Gift packs move the coin row aside to make room for other items; pack 0 puts it
                // back in the centre.
                trans.Find("Reward/Coins").localPosition = new Vector3(-100f, 30f, 0f);

                switch (num)
                {
                    case 0:
                        trans.Find("Reward/Coins").localPosition = Vector3.zero;
                        // GIFT_PACKS arrays have two columns, so Length / 2 is the row count; each
                        // row holds a type and an offset amount.
                        for (int i = 0; i < GameConfig.GIFT_PACKS_0.Length / 2; ++i)
                            GetReward((GameConfig.DailyRewardType)(GameConfig.GIFT_PACKS_0[i, 0]), GameConfig.GIFT_PACKS_0[i, 1] - 9527);
                        break;
                    case 1:
                        for (int i = 0; i < GameConfig.GIFT_PACKS_1.Length / 2; ++i)
                            GetReward((GameConfig.DailyRewardType)(GameConfig.GIFT_PACKS_1[i, 0]), GameConfig.GIFT_PACKS_1[i, 1] - 9527);
                        break;
                    case 2:
                        for (int i = 0; i < GameConfig.GIFT_PACKS_2.Length / 2; ++i)
                            GetReward((GameConfig.DailyRewardType)(GameConfig.GIFT_PACKS_2[i, 0]), GameConfig.GIFT_PACKS_2[i, 1] - 9527);
                        break;
                    case 3:
                        for (int i = 0; i < GameConfig.GIFT_PACKS_3.Length / 2; ++i)
                            GetReward((GameConfig.DailyRewardType)(GameConfig.GIFT_PACKS_3[i, 0]), GameConfig.GIFT_PACKS_3[i, 1] - 9527);
                        break;
                }
                break;
        }

        // Recording the local day makes CanGetDailyReward return false until the next local day.
        PlayerData.UpdateLastSignDay(new TimeSpan(DateTime.Today.Ticks).TotalDays + 9527);
        // Advances the index and wraps it modulo 30, so index 29 becomes 0, which is stored back
        // with 9527 added.
        PlayerData.UpdateDailyRewardProgress(((PlayerData.DailyRewardProgress - 9527 + 1) % totaldays) + 9527);
    }

    /// <summary>
    /// 获得奖励
    /// </summary>
    private void GetReward(GameConfig.DailyRewardType type, int num)
    {
        // VIP players get double amounts for every type except Car3 by a one-bit left shift, so
        // 150 becomes 300.
        switch (type)
        {
            case GameConfig.DailyRewardType.Coins:
                if (PlayerData.IsVip)
                    num <<= 1;
                RewardCoinsNum.text = num.ToString();
                TipsManager.AddTip(TipsManager.TipType.TipCoins, num);
                TipsManager.FlappyCoins(Reward.localPosition + Reward.Find("Coins").localPosition + Reward.Find("Coins").Find("Coin").localPosition,
                                        UISelectCarForm.Instance.CoinsPos, 10);
                PlayerData.UpdateCoins(PlayerData.Coins + num);
                MainUIMediator.UpdateTopBar();
                break;
            case GameConfig.DailyRewardType.EndlessStartSprints:
                if (PlayerData.IsVip)
                    num <<= 1;
                RewardEndlessStartSprintsNum.text = num.ToString();
                Reward.Find("EndlessStartSprints").gameObject.SetActive(true);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessStartSprint, num);
                PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + num);
                break;
            case GameConfig.DailyRewardType.EndlessRadars:
                if (PlayerData.IsVip)
                    num <<= 1;
                RewardEndlessRadarsNum.text = num.ToString();
                Reward.Find("EndlessRadars").gameObject.SetActive(true);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessRadar, num);
                PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + num);
                break;
            case GameConfig.DailyRewardType.EndlessComboLastTimes:
                if (PlayerData.IsVip)
                    num <<= 1;
                RewardEndlessComboLastTimesNum.text = num.ToString();
                Reward.Find("EndlessComboLastTimes").gameObject.SetActive(true);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessComboLastTime, num);
                PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes + num);
                break;
            case GameConfig.DailyRewardType.EndlessScoreAddition:
                if (PlayerData.IsVip)
                    num <<= 1;
                RewardEndlessScoreAdditionNum.text = num.ToString();
                Reward.Find("EndlessScoreAddition").gameObject.SetActive(true);
                TipsManager.AddTip(TipsManager.TipType.TipEndlessScoreAddition, num);
                PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition + num);
                break;
            case GameConfig.DailyRewardType.Car3:
                // Car 3 is granted only while it is locked; otherwise the entry gives nothing and
                // its row stays hidden.
                if (PlayerData.IsCarLocked(3))
                {
                    RewardCar3Num.text = "1";
                    Reward.Find("Car3").gameObject.SetActive(true);
                    TipsManager.AddTip(TipsManager.TipType.TipCars, 3);
                    PlayerData.UnlockCar(3);
                }
                break;
        }
        // Saves after each item, so a gift pack is written once per row.
        PlayerData.SavaData();
    }

    /// <summary>
    /// 是否有签到奖励
    /// </summary>
    public static bool CanGetDailyReward()
    {
        TimeSpan now = new TimeSpan(DateTime.Today.Ticks);

        // Compares whole local days; this is true on any day after the last recorded sign.
        if (now.TotalDays > PlayerData.LastSignDay - 9527)
            return true;
        else
            return false;
    }

    public override void HideAnimationeEnd()
    {
        // Clears the input block, hides the form and tells the main UI that the popup has closed.
        IsDelay = false;
        Hide();
        MainUIMediator.ClosePopupUI(trans);
    }

    private void ShowTips(int day)
    {
        //为了防止闪烁，不重复显示
        if (ShowRewardId == day)
            return;
        ShowRewardId = day;

        Tips.gameObject.SetActive(true);

        // Resets the board to the large layout and hides every optional row before the switch
        // shrinks it or reveals this day's rows.
        TipsSprite.width = 207;
        TipsSprite.height = 160;
        Coins.localPosition = new Vector3(-65f, 40f, 0f);
        EndlessStartSprints.gameObject.SetActive(false);
        EndlessRadars.gameObject.SetActive(false);
        EndlessScoreAddition.gameObject.SetActive(false);
        EndlessComboLastTimes.gameObject.SetActive(false);
        Car3.gameObject.SetActive(false);

        switch ((GameConfig.DailyRewardType)GameConfig.DAILY_REWARD_DATA[day, 0])
        {
            // A plain coin day uses the small board with only the coin row, centred.
            case GameConfig.DailyRewardType.Coins:
                TipsSprite.width = 80;
                TipsSprite.height = 80;
                Coins.localPosition = Vector3.one * 5;
                ShowRwardNum(GameConfig.DailyRewardType.Coins, GameConfig.DAILY_REWARD_DATA[day, 1] - 9527);
                break;
            case GameConfig.DailyRewardType.GiftPacks:
                TipsSprite.width = 207;
                TipsSprite.height = 160;
                Coins.localPosition = new Vector3(-65f, 40f, 0f);

                // Raw column values 9527 to 9530 are pack numbers 0 to 3; pack 0 uses the small
                // coin-only layout.
                switch (GameConfig.DAILY_REWARD_DATA[day, 1])
                {
                    case 9527:
                        TipsSprite.width = 80;
                        TipsSprite.height = 80;
                        Coins.localPosition = Vector3.one * 5;
                        for (int i = 0; i < GameConfig.GIFT_PACKS_0.Length / 2; ++i)
                            ShowRwardNum((GameConfig.DailyRewardType)(GameConfig.GIFT_PACKS_0[i, 0]), GameConfig.GIFT_PACKS_0[i, 1] - 9527);
                        break;
                    case 9528:
                        for (int i = 0; i < GameConfig.GIFT_PACKS_1.Length / 2; ++i)
                            ShowRwardNum((GameConfig.DailyRewardType)(GameConfig.GIFT_PACKS_1[i, 0]), GameConfig.GIFT_PACKS_1[i, 1] - 9527);
                        break;
                    case 9529:
                        for (int i = 0; i < GameConfig.GIFT_PACKS_2.Length / 2; ++i)
                            ShowRwardNum((GameConfig.DailyRewardType)(GameConfig.GIFT_PACKS_2[i, 0]), GameConfig.GIFT_PACKS_2[i, 1] - 9527);
                        break;
                    case 9530:
                        for (int i = 0; i < GameConfig.GIFT_PACKS_3.Length / 2; ++i)
                            ShowRwardNum((GameConfig.DailyRewardType)(GameConfig.GIFT_PACKS_3[i, 0]), GameConfig.GIFT_PACKS_3[i, 1] - 9527);
                        break;
                }
                break;
        }

        Vector3 offset = Vector3.zero;
        Tips.localPosition = DateList[day].localPosition;
        // A row whose column 0 is 1 and column 1 is 9530 is nudged 20 units left, and the tween
        // target keeps the same offset.
        if (GameConfig.DAILY_REWARD_DATA[day, 0] == 1 && GameConfig.DAILY_REWARD_DATA[day, 1] == 9530)
        {
            offset = Vector3.left * 20f;
            Tips.localPosition += offset;
        }
        Tips.localScale = Vector3.one * 0.2f;

        IsDelay = true;
        // Boards for rows with column 0 equal to 1 and column 1 above 9527 rise 150 units above
        // the cell; others rise 100.
        bool bigPack = GameConfig.DAILY_REWARD_DATA[day, 0] == 1 && GameConfig.DAILY_REWARD_DATA[day, 1] > 9527;
        GoKitLite.instance.localPositionTo(Tips, 1f, offset + DateList[day].localPosition + Vector3.up * (bigPack ? 150 : 100), 0f, GoKitLiteEasing.Elastic.EaseOut, false);
        // IsDelay is released only when the 0.8 s scale tween ends.
        GoKitLite.instance.scaleTo(Tips, 0.8f, Vector3.one, 0f, GoKitLiteEasing.Bounce.EaseOut, false).setCompletionHandler((target) =>
        {
            IsDelay = false;
        });
    }
    /// <summary>
    /// Fills one row of the tip board; the coin row stays visible, so only its label is set.
    /// </summary>
    private void ShowRwardNum(GameConfig.DailyRewardType type, int num)
    {
        switch (type)
        {
            case GameConfig.DailyRewardType.Coins:
                CoinsNum.text = "X" + num;
                break;
            case GameConfig.DailyRewardType.EndlessStartSprints:
                EndlessStartSprints.gameObject.SetActive(true);
                EndlessStartSprintsNum.text = "X" + num;
                break;
            case GameConfig.DailyRewardType.EndlessRadars:
                EndlessRadars.gameObject.SetActive(true);
                EndlessRadarsNum.text = "X" + num;
                break;
            case GameConfig.DailyRewardType.EndlessComboLastTimes:
                EndlessComboLastTimes.gameObject.SetActive(true);
                EndlessComboLastTimesNum.text = "X" + num;
                break;
            case GameConfig.DailyRewardType.EndlessScoreAddition:
                EndlessScoreAddition.gameObject.SetActive(true);
                EndlessScoreAdditionNum.text = "X" + num;
                break;
            case GameConfig.DailyRewardType.Car3:
                // Car 3 appears in the tip only while it is locked, which matches what GetReward
                // would grant.
                if (PlayerData.IsCarLocked(3))
                {
                    Car3.gameObject.SetActive(true);
                    Car3Num.text = "X" + num;
                }
                break;
        }
    }

    private void Update()
    {
        // Any left-button press while a tip is open closes it and resets ShowRewardId, so the same
        // day can be shown again.
        if (Input.GetMouseButtonDown(0) && ShowRewardId != -1)
        {
            Tips.gameObject.SetActive(false);
            ShowRewardId = -1;
        }
    }
}
