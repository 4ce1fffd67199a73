/*
 * Shows a leaderboard popup from a 21-row table: row 0 fills the player's own bar and rows 1 to 20
 * fill bars in a scroll grid. setRankInfo must run before Show, since Show reads RankInfo to clone
 * missing bars from the template RankBar4 and then fills every bar. Bar colliders stay off until
 * the show animation ends. Without JSON the table gets the player's own best score and generated
 * placeholder rows; with JSON the r, n and s fields of each entry fill the rows and missing rows
 * are padded.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using NorvaDex.Patterns;

public class UIRankForm : BasePopupUI
{
    public Transform RankView;
    private Transform RankListViewTrans;
    private UIScrollView RankListView;
    private UIGrid RankGrid;

    private Transform MyRankBar;
    private Transform RankBar;
    private Transform TempRankBar;

    private string[,] RankInfo;
    public override void Show()
    {
        base.Show();
       
        if (trans == null)
        {
            trans = transform;
            RankListViewTrans = RankView.Find("RankView");
            RankListView = RankListViewTrans.GetComponent<UIScrollView>();
            RankGrid = RankListViewTrans.GetComponent<UIGrid>();
            MyRankBar = trans.Find("RankBar");
            RankBar = RankListView.transform.Find("RankBar4");
            AddAnimatorControlerList(trans);
            AddAnimatorControlerList(RankListViewTrans);
        }

        // The loop runs i from 0 to 19, creating RankBar1 to RankBar20 where absent; bars already
        // present, such as the template RankBar4, are reused.
        for (int i = 0; i < RankInfo.GetLength(0) - 1; i++)
        {
            Transform rankBarTemp = RankListViewTrans.Find("RankBar" + (i + 1));
            if (rankBarTemp == null)
            {
                AddRankBar(i);
            }
        }
    
        Init();
        // Asks the grid to lay out the newly added bars.
        RankGrid.repositionNow = true;

  
   
        PlayShowAnimation();
    
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();               
        for (int i = 1; i < RankInfo.GetLength(0); i++)
        {
            RankListViewTrans.Find("RankBar" + i).GetComponent<BoxCollider>().enabled = true;
        }
    }
    private void Init()
    {

        RankListView.ResetPosition();

        RankView.gameObject.SetActive(true);

        InitRankBar();
    }

    private void InitRankBar()
    {
        InitRankBar(MyRankBar, 0);

        for (int i = 1; i < RankInfo.GetLength(0); i++)
        {

            InitRankBar(RankListViewTrans.Find("RankBar" + (i)), i);

        }
    }

    private void AddRankBar(int id)
    {
        // Each new bar is a copy of the RankBar4 template, renamed so the Find calls by name
        // locate it.
        TempRankBar = Instantiate(RankBar) as Transform;

        RankGrid.AddChild(TempRankBar);
        TempRankBar.localScale = Vector3.one;

        TempRankBar.name = "RankBar" + (id + 1);
        AddAnimatorControlerList(TempRankBar);
    }

    private void InitRankBar(Transform rankBar, int id)
    {
        // Clicks are disabled here and turned back on in ShowAnimationEnd.
        rankBar.collider.enabled = false;
        rankBar.Find("Animation/RankId").GetComponent<UILabel>().text = RankInfo[id, 0];
        rankBar.Find("Animation/Name").GetComponent<UILabel>().text = RankInfo[id, 1];
        rankBar.Find("Animation/Score").GetComponent<UILabel>().text = RankInfo[id, 2];

    }

    public void setRankInfo(string json)
    {
     
        RankInfo = new string[21, 3]; 
        if (json == null)
        {
            RankInfo[0, 0] = "0";
            RankInfo[0, 1] = (PlayerData.PlayerName.Equals("") ? "无" : PlayerData.PlayerName);
            RankInfo[0, 2] = (PlayerData.EndlessBestScore - 9527).ToString();
            for (int i = 1; i < RankInfo.GetLength(0); i++)
            {
                RankInfo[i, 0] = i.ToString();
                RankInfo[i, 1] = "玩家" + i;
                // The placeholder score for row i lies in [(19 - i)^2, (20 - i)^2), e.g. row 1
                // gets 324 to 360, so scores fall down the list.
                RankInfo[i, 2] = UnityEngine.Random.Range((int)Mathf.Pow(20 - i - 1, 2), (int)Mathf.Pow(20 - i, 2)).ToString();
            }

            return;
        }


        // The JSON is read as an array; entries past 21 are ignored and rows past its end get rank
        // i, a generated name and score 0.
        List<JsonData> ranks = JsonMapper.ToObject<List<JsonData>>(json);
        for (int i = 0; i < RankInfo.GetLength(0); i++)
        {
            if (i < ranks.Count)
            {
                JsonData subJson = ranks[i];
                RankInfo[i, 0] = ((int)subJson["r"]).ToString();
                RankInfo[i, 1] = (string)subJson["n"];
                RankInfo[i, 2] = ((int)subJson["s"]).ToString();
            }
            else
            {
                RankInfo[i, 0] = i.ToString();
                RankInfo[i, 1] = "玩家" + i;
                RankInfo[i, 2] = "0";
            }
        }
    }
    public override void Hide()
    {
        RankView.gameObject.SetActive(false);
       
        base.Hide();
    }


    public override void OnClick(GameObject obj)
    {
        if (IsDelay) return;
        switch (obj.name)
        {
            case "Close":
                PlayHideAnimation();
                break;

        }

    }


    public override void HideAnimationeEnd()
    {
        RankListView.ResetPosition();

        Hide();
        // Closes through the main menu mediator when it is registered, otherwise through the
        // in-game one.
        if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
        {
            MainUIMediator.ClosePopupUI(trans);
        }
        else
        {
            GameUIMediator.ClosePopupUI(trans);
        }
    }
}
