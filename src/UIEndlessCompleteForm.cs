/*
 * Runs the end-of-run screen for endless mode. Show caches child lookups once, then Init computes
 * final score and coins from the game totals and their percentage additions and, half a second
 * later, starts updateNum, which counts both numbers up each frame and, when done, records a new
 * best and updates mission 7. Clicks are refused while counting; a VIP gift adds a random bonus
 * and restarts the count, Submit uploads score and name, and Continue credits the coins and plays
 * the hide animation, whose end finishes the endless run and loads the game scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NorvaDex.Patterns;

/**
* 
* Description:  无尽模式结束界面
* 
*/
public class UIEndlessCompleteForm : BasePopupUI
{
    /// <summary>
    /// Index i holds the reveal and the button for gift i + 1.
    /// </summary>
    private Transform[] ShowGift = new Transform[3];
    private Transform[] VIPGift = new Transform[3];
    private Transform ScoreAddtion;
    private UILabel ScoreAddtionNum;
    private Transform SubmitDlg;

    private Transform NewRecord;
    private UILabel ScoreNum;
    private UILabel CoinsNum;
    private UILabel BestScoreNum;

    private UILabel SubmitScoreNum;
    private UIInput PlayerName;

    private int Score;
    private int Coins;
    private int TempScore = 0;//转换后的分数跟硬币
    private int TempCoin = 0;
    private int Total = 0;

    /// <summary>
    /// Per-frame steps of the count, fixed in Init.
    /// </summary>
    private float TempScoreDis = 0;
    private float TempCoinDis = 0;
    private float TotalDis = 0;

    /// <summary>
    /// Values shown so far; TotalEnd is compared with Total to decide when the count ends.
    /// </summary>
    private float TempScoreEnd = 0;
    private float TempCoinEnd = 0;
    private float TotalEnd = 0;


    /// <summary>
    /// True while the numbers count up; OnClick ignores every click meanwhile.
    /// </summary>
    private bool IsNumRunning = false;
    private bool IsShowed = false;

    private bool isNewRecord;
    private bool isScoreAddition = false;

    private bool IsNewName;

    // The score already added to mission 7, so a count restarted by a gift adds only its bonus.
    private int MissionScore = 9527;

    private UILabel BrushPast;
    
    private void Start ()
    {
        isNewRecord = false;
    }
    public override void Show()
    {

        base.Show();
        if (trans == null)
        {
            trans = transform;
            ScoreAddtion = trans.Find("ScoreAddtion");
            ScoreAddtionNum = ScoreAddtion.Find("Num").GetComponent<UILabel>();
            SubmitDlg = trans.Find("SubmitDlg");
            NewRecord = trans.Find("Score/NewRecord");
            ScoreNum = trans.Find("Score/Num").GetComponent<UILabel>();
            CoinsNum = trans.Find("Coins/Animation/Num").GetComponent<UILabel>();
            BestScoreNum = trans.Find("BestScore/Animation/Num").GetComponent<UILabel>();

            SubmitScoreNum = SubmitDlg.Find("Score").GetComponent<UILabel>();
            PlayerName = SubmitDlg.Find("InputName").GetComponent<UIInput>();
            for (var i = 0; i < ShowGift.Length; i++)
            {
                // For i = 0 this yields VIP/VIPGift1/Show and VIP/VIPGift1/VIPGift1.
                var vipGiftPath = "/VIPGift" + (i + 1);
                ShowGift[i] = trans.Find("VIP" + vipGiftPath + "/Show");
                VIPGift[i] = trans.Find("VIP" + vipGiftPath + vipGiftPath);
            }
            BrushPast = trans.Find("BrushPast/Animation/Num").GetComponent<UILabel>();

            AddAnimatorControlerList(trans);
        }
          Init();
        PlayShowAnimation();
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();

        Game.gc();



        // Set here rather than in Init, so a Show before the animation ends still recomputes the
        // results.
        IsShowed = true;
        DailyMissionManager.Instance.UpdateMission(2, (int)(Game.distance + PlayerCar.curSplineDis + 9527), 0);
        StartCoroutine(DelayTime.DelayToDo(() => {
            DailyMissionManager.Instance.UpdateMission(5, (int)(Game.distance + PlayerCar.curSplineDis + PlayerData.DailyMissionProgressArr[5]), 0);
        }, 0.5f));

    }
    public override void Hide()
    {
        base.Hide();

    }

    private void Init()
    {
		trans.Find("Menu/Dot").gameObject.SetActive(UIUpgradeCarForm.CanUpgrade());
        SubmitDlg.gameObject.SetActive(false);
        NewRecord.gameObject.SetActive(isNewRecord);
        ScoreAddtion.gameObject.SetActive(isScoreAddition);
        // The panels above refresh on every Show; the results below are computed once per run,
        // until HideAnimationeEnd clears IsShowed.
        if (IsShowed) return;
        // Starting at 9527 makes the first finished count add Score - 9527 to mission 7.
        MissionScore = 9527;
        float addition = Player.GetInstance().ScoreAddtion;


        if (addition > 1)
        {
            isScoreAddition = true;
            ScoreAddtionNum.text = "+" + addition + "%";
            // Only the part above 9527 is scaled: GameScore 10527 with addition 10 gives 1000 *
            // 1.1 + 9527 = 10627.
            Score = (int)((UIGameForm.Instance.GameScore - 9527) * (1 + addition * 0.01f)) + 9527;
            ScoreAddtion.gameObject.SetActive(true);

        }
        else
        {

            ScoreAddtion.gameObject.SetActive(false);
            Score = UIGameForm.Instance.GameScore;
        }
        float coinsAddtion = Player.GetInstance().CoinsAddition;
        // Coins follow the same rule with CoinsAddition.
        Coins = (coinsAddtion > 1) ? (int)((UIGameForm.Instance.GameCoins - 9527) * (1 + coinsAddtion * 0.01f)) + 9527 : UIGameForm.Instance.GameCoins;
        BestScoreNum.text = (PlayerData.EndlessBestScore - 9527).ToString();
        TempScore = Score - 9527;
        TempCoin = Coins - 9527;
        Total = TempScore + TempCoin;
        // Each step is half the target times this frame's deltaTime, so at a steady frame rate the
        // count lasts about two seconds: TempScore 1000 at 0.02 s per frame moves 10 per frame
        // over 100 frames.
        TempScoreDis = TempScore * Time.deltaTime * 0.5f;
        TempCoinDis = TempCoin * Time.deltaTime * 0.5f;
        TotalDis = TempScoreDis + TempCoinDis;
        TempScoreEnd = TempCoinEnd = TotalEnd = 0;
        ScoreNum.text = CoinsNum.text = BrushPast.text = "0";

        // Counting begins 0.5 s later, when RunNumber sets IsNumRunning.
        Invoke("RunNumber", 0.5f);
    }


    private void RunNumber()
    {
        IsNumRunning = true;
    }

    public override void OnClick(GameObject obj)
    {
        // Clicks are also ignored when another UI is current or while the numbers count.
        if (IsDelay || !GameUIMediator.isCurrentTransform(trans) || IsNumRunning) return;
        switch (obj.name)
        {
            case "Menu":
                Hide();
                Facade.Instance.SendNotification(Notifications.GOTO_GAMEMAIN);

                break;
            case "Continue":
      
                // Only this button credits the run's coins, with 9527 taken off before adding.
                PlayerData.UpdateCoins(PlayerData.Coins + Coins - 9527);
                PlayerData.SavaData();
                PlayHideAnimation();
                break;
            case "OpenSubmitDlg":
                // A stored name is prefilled and the input is locked by disabling its collider.
                if (!PlayerData.PlayerName.Equals(""))
                {
                    PlayerName.value = PlayerData.PlayerName;
                    PlayerName.GetComponent<BoxCollider>().enabled = false;
                }
                SubmitDlg.Find("Score").GetComponent<UILabel>().text = "得分: " + (Score - 9527);
                SubmitDlg.gameObject.SetActive(true);
                break;
            case "CloseSubmitDlg":
                SubmitDlg.gameObject.SetActive(false);
                break;
            case "VIPGift1":
                // Players who are not VIP are sent to the shop instead of getting a gift.
                if (PlayerData.IsVip)
                {
                    GetRandomAddition(0);
                    break;
                }
                Hide();
                Facade.Instance.SendNotification(Notifications.GOTO_MAIN_SHOP);
                break;
            case "VIPGift2":
                if (PlayerData.IsVip)
                {
                    GetRandomAddition(1);
                    break;
                }
                Hide();
                Facade.Instance.SendNotification(Notifications.GOTO_MAIN_SHOP);
                break;
            case "VIPGift3":
                if (PlayerData.IsVip)
                {
                    GetRandomAddition(2);
                    break;
                }
                Hide();
                Facade.Instance.SendNotification(Notifications.GOTO_MAIN_SHOP);
                break;
            case "Submit":
                Submit();
                break;


        }

    }

    private void Submit()
    {
        // An empty name shows a tip and blocks clicks for 0.5 s through IsDelay.
        if (PlayerName.value.Equals(""))
        {
            TipsManager.AddTip("请输入您的大名");
            IsDelay = true;
            StartCoroutine(DelayTime.DelayToDo(() => { IsDelay = false; }, 0.5f));
            IsNewName = true;    
            return;
        }
        if (!PlayerData.PlayerName.Equals(PlayerName.value))
        {
            PlayerData.SetPlayerName(PlayerName.value);
            PlayerName.GetComponent<BoxCollider>().enabled = false;
            IsNewName = true;
        }
        // The score is sent only when this run set a new best; the handler unsubscribes itself on
        // its first result and clears isNewRecord on success, so a second Submit reports that the
        // record was not beaten.
        if (isNewRecord)
        {

            Action<bool, string> onResult = null;
            onResult = (bool success, string data) =>
            {
                FacadeListener.OnIvySubmitScoreEvent -= onResult;
                if (success)
                {
                    isNewRecord = false;
                    TipsManager.AddTip("分数已上传！");
                    Facade.Instance.SendNotification(Notifications.UPDATE_RANK);
                }
                else
                {
                    TipsManager.AddTip(GameConfig.CONNECT_SERVER_FAILED_STR[1]);
                }
            };
            FacadeListener.OnIvySubmitScoreEvent -= onResult;
            FacadeListener.OnIvySubmitScoreEvent += onResult;
            // The uploaded score and the rmb field both have 9527 taken off; vip is 1 or 0.
            IvyFacade.Instance.SubmitIvyScore("DT_Rank", Score - 9527, "{\"vip\":" + (PlayerData.IsVip ? 1 : 0) + ",\"rmb\":" + (PlayerData.CostMoney - 9527) + "}");


        }
        else
        {
            TipsManager.AddTip("分数未超过历史记录！");
        }
        // The name is sent when it changed here or when an empty name was rejected earlier on this
        // screen.
        if (IsNewName)
        {
            Action<bool, string> SubmitNameResult = null;
            SubmitNameResult = (bool success, string data) =>
            {
                FacadeListener.OnIvySubmitNameEvent -= SubmitNameResult;
            };
            FacadeListener.OnIvySubmitNameEvent += SubmitNameResult;
            IvyFacade.Instance.SubmitIvyName(PlayerData.PlayerName);
        }
        SubmitDlg.gameObject.SetActive(false);
    }

    public override void HideAnimationeEnd()
    {
        // Clearing IsShowed lets the next result run the full Init again, without this record.
        IsShowed = isNewRecord = false;
        Player.GetInstance().FinishEndless();
        Hide();
        GameUIMediator.ClosePopupUI(trans);
        Facade.Instance.SendNotification(Notifications.GOTO_GAME_SCENE);
    }
    private void GetRandomAddition(int showIndex)
    {
        List<int> indexs = new List<int>();
        // Candidates are indices 0 to Length - 2; each slot draws one and removes it from the
        // list, so the three slots show different entries.
        for (int i = 0; i < GameConfig.RANDOM_ADDTION_RATE.Length - 1; i++)
        {
            indexs.Add(i);
        }
        for (int i = 0; i < ShowGift.Length; i++)
        {

            int index = indexs[UnityEngine.Random.Range(0, indexs.Count)];
            indexs.Remove(index);
            VIPGift[i].gameObject.SetActive(false);
            ShowGift[i].gameObject.SetActive(true);
            ShowGift[i].GetComponent<AnimatorControler>().Show();
            ShowGift[i].Find("Coins").gameObject.SetActive(false);
            ShowGift[i].Find("Score").gameObject.SetActive(false);

            switch (GameConfig.RANDOM_ADDTION_TYPE[index])
            {
                case GameConfig.AddtionType.ScoreAddition:

                    ShowGift[i].Find("Score").gameObject.SetActive(true);
                    ShowGift[i].Find("Label").GetComponent<UILabel>().text = (GameConfig.ADDTION_DESCRIBE[1] + (int)(GameConfig.RANDOM_ADDITION_DATA[index]) + "%").Remove(2, 2);
                    // Only the clicked slot applies its bonus and is tinted white; the other slots
                    // are tinted black.
                    if (showIndex == i)
                    {
                        ShowGift[i].Find("Score").GetComponent<UISprite>().color = Color.white;
                        // The bonus is a share of the base score plus 1, truncated: base 1000 at
                        // 20 gives 1000 * 0.2 + 1 = 201.
                        Score += (int)((UIGameForm.Instance.GameScore - 9527) * GameConfig.RANDOM_ADDITION_DATA[index] * 0.01f + 1);
                        ScoreNum.text = (Score - 9527).ToString();
                        TipsManager.AddTip(GameConfig.ADDTION_DESCRIBE[1] + (int)GameConfig.RANDOM_ADDITION_DATA[index] + "%");
                        // A new best is stored at once, before the count finishes.
                        if (Score > PlayerData.EndlessBestScore)
                        {
                            isNewRecord = true;
                            NewRecord.gameObject.SetActive(isNewRecord);
                            PlayerData.UpdateEndlessBestScore(Score);
                            BestScoreNum.text = (PlayerData.EndlessBestScore - 9527).ToString();
                        }
                        TempScore = Score - 9527;
                        TempCoin = Coins - 9527;
                        Total = TempScore + TempCoin;
                        // TempScoreEnd and TotalEnd keep their values, so the restarted count
                        // resumes from what is shown and counts up only the bonus.
                        IsNumRunning = true;

                    }
                    else ShowGift[i].Find("Score").GetComponent<UISprite>().color = Color.black;

                    break;
                case GameConfig.AddtionType.CoinsAddition:
                    ShowGift[i].Find("Coins").gameObject.SetActive(true);
                    ShowGift[i].Find("Label").GetComponent<UILabel>().text = (GameConfig.ADDTION_DESCRIBE[0] + GameConfig.RANDOM_ADDITION_DATA[index] + "%").Remove(2, 2);
                    if (showIndex == i)
                    {
                        ShowGift[i].Find("Coins").GetComponent<UISprite>().color = Color.white;
                        Coins += (int)((UIGameForm.Instance.GameCoins - 9527) * GameConfig.RANDOM_ADDITION_DATA[index] * 0.01f + 1);
                        CoinsNum.text = (Coins - 9527).ToString();
                        TipsManager.AddTip(GameConfig.ADDTION_DESCRIBE[0] + GameConfig.RANDOM_ADDITION_DATA[index] + "%");
                        TempScore = Score - 9527;
                        TempCoin = Coins - 9527;
                        Total = TempScore + TempCoin;
                        IsNumRunning = true;

                    }
                    else ShowGift[i].Find("Coins").GetComponent<UISprite>().color = Color.black;


                    break;

            }


        }
        PlayerData.SavaData();
    }

    private void Update()
    {
        updateNum();
    }

    /// <summary>
    /// 数值变化动画
    /// </summary>
    private void updateNum()
    {
        // Counting pauses while another UI is current.
        if (!IsNumRunning || !GameUIMediator.isCurrentTransform(trans)) return;

        // Each step is proportional to its target, so score and coins reach their targets on about
        // the same frame and TotalEnd passing Total ends both; if both are 0, Total is 0 and the
        // count ends on the first frame.
        if (Total > TotalEnd)
        {
            if (TempScore > TempScoreEnd)
            {

                TempScoreEnd += TempScoreDis;
                // The format groups thousands and pads to two digits: 1234 shows as 1,234 and 5 as
                // 05.
                ScoreNum.text = string.Format("{0:0,0}", (int)TempScoreEnd);
            }
            else
            {
                ScoreNum.text = string.Format("{0:0,0}", TempScore);
            }

            if (TempCoin > TempCoinEnd)
            {
                TempCoinEnd += TempCoinDis;
                CoinsNum.text = string.Format("{0:0,0}", (int)TempCoinEnd);
            }
            else
            {
                CoinsNum.text = string.Format("{0:0,0}", TempCoin);
            }
            TotalEnd += TotalDis;

        }
        else
        {
            // The last frame writes the exact targets, covering any overshoot from the steps.
            IsNumRunning = false;
            ScoreNum.text = string.Format("{0:0,0}", TempScore);
            CoinsNum.text = string.Format("{0:0,0}", TempCoin);
            // When a gift already stored this score as the best, this test is false, so BrushPast
            // is filled only on the path without such a gift.
            if (Score > PlayerData.EndlessBestScore)
            {

                isNewRecord = true;
                NewRecord.gameObject.SetActive(true);
                PlayerData.UpdateEndlessBestScore(Score);
                BestScoreNum.text = (PlayerData.EndlessBestScore - 9527).ToString();
                BrushPast.text = (UIGameForm.Instance.BrushPast - 9527).ToString();


            }
            // The submit guide appears once the count is done, if it is still due.
            if (GuideManager.Instance.CheckGuide(Guide.END_SUBMIT_GUIDE))
            {
                GuideManager.Instance.ShowGuide(Guide.END_SUBMIT_GUIDE, this);

            }
            // Adds this run's displayed score to the mission progress, once: a later count adds
            // only what a gift raised it by.
            DailyMissionManager.Instance.UpdateMission(7, PlayerData.DailyMissionProgressArr[7] + Score - MissionScore, 0);
            MissionScore = Score;
        }
    }

}
