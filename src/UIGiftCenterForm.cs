/*
 * Shows a popup listing the mail rewards saved in the player's reward JSON, and grants each reward
 * when its get button is clicked. Show looks up the nodes once. Init then parses the JSON into
 * MailRewardList, reuses the scene template bar as row 0, clones up to 19 more rows into the grid
 * and fills each row. A click on a row's GetBtn takes the row index from the bar's name, and
 * GetRewardSuccess removes that entry from saved data, adds its amount to the matching player stat
 * and saves. When the hide animation ends, the clones are destroyed, so the next Show rebuilds the
 * list from current data.
 */
using System.Collections.Generic;
using NorvaDex.Interfaces;
using LitJson;
using UnityEngine;

/// <summary>
///     邮件送礼
/// </summary>
public class UIGiftCenterForm : BasePopupUI
{
    /// <summary>
    ///     每一个领奖项的实际数据
    /// </summary>
    [HideInInspector] public MailReward[] MailRewardList;

    /// <summary>
    ///     总领取礼物按钮
    /// </summary>
    public Transform MailListView;

    /// <summary>
    ///     没有奖励时的提示节点
    /// </summary>
    private UILabel NoneInfo;

    /// <summary>
    ///     备份领奖项数据，unity引擎不支持序列化时，可以使用字符串进行替代
    /// </summary>
    private string[] MailRewardJsonArr;

    /// <summary>
    ///     总领奖基节点
    /// </summary>
    private Transform MailListViewTrans;

    /// <summary>
    ///     总领奖触摸控制器
    /// </summary>
    private UIScrollView MailRewardListView;

    /// <summary>
    ///     管理所有领奖项优化了位置
    /// </summary>
    private UIGrid MailRewardGrid;

    /// <summary>
    ///     模板领奖项
    /// </summary>
    private Transform MailRewardBar;

    /// <summary>
    ///     保存所有领奖项，便于全部删除
    /// </summary>
    private List<Transform> RewardList = new List<Transform>();

    /// <summary>
    ///     领取的奖励ID
    /// </summary>
    private int GetRewardId = -1;

    /// <summary>
    ///     临时模板变量
    /// </summary>
    private Transform TempMailRewardBar;

    /// <summary>
    /// Node lookups run only on the first Show, while trans is still null. Every Show then rebuilds
    /// the rows from current data, asks the grid to lay them out and rebuilds the animator list
    /// before playing the show animation.
    /// </summary>
    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            NoneInfo = trans.Find("ReadyBG/NoneInfo").GetComponent<UILabel>();
            MailListViewTrans = MailListView.Find("MailListView");
            MailRewardListView = MailListViewTrans.GetComponent<UIScrollView>();
            MailRewardGrid = MailListViewTrans.GetComponent<UIGrid>();
            // The template bar found here becomes row 0 of RewardList on each Init, and it is kept
            // when the clones are destroyed.
            MailRewardBar = MailRewardListView.transform.Find("MailRewardBar0");
        }
        Init();
        // Set after Init so the grid repositions the bars that were just cloned.
        MailRewardGrid.repositionNow = true;
        // Cleared first so that controllers gathered by an earlier Show are not kept in the list.
        AnimatorControlerList.Clear();
        AddAnimatorControlerList(trans);
        AddAnimatorControlerList(MailListViewTrans);
        PlayShowAnimation();
    }

    /// <summary>
    ///     初始化
    /// </summary>
    private void Init()
    {
        // Resets the claimed index, so a value left from an earlier claim is not carried into this
        // opening.
        GetRewardId = -1;
        NoneInfo.gameObject.SetActive(PlayerData.GetMailRewardCount() == 0); //没有奖励则显示没有奖励提示节点
        // Only the list is cleared here; the clones from an earlier opening are destroyed in
        // HideAnimationeEnd.
        RewardList.Clear();
        GetMailRewardList();
        RewardList.Add(MailRewardBar); //初始化领取基础奖励模板
        if (PlayerData.GetMailRewardCount() > 0)
        {
            // Row 0 is the template itself, so a single reward needs no clone.
            InitReward(0); //至少会有1条奖励，因为判断过数量了
            for (var i = 1; i < MailRewardList.Length; i++)
            {
                // Caps the rows at 20 (indices 0 to 19). With 25 rewards, entries 20 to 24 get no
                // row in this opening.
                if (i >= 20)
                {
                    break;
                }
                AddRewardBar(i);
                InitReward(i);
            }
            MailRewardListView.ResetPosition(); //第一次进入主动归位
            MailListView.gameObject.SetActive(true);
        }
    }

    /// <summary>
    ///     添加一个领奖项
    /// </summary>
    /// <param name="id">ID</param>
    private void AddRewardBar(int id)
    {
        // Clones the template, parents it under the grid, resets its scale to 1 and names it with
        // the index. It is then appended, so each RewardList index equals its reward index.
        TempMailRewardBar = (Transform) Instantiate(MailRewardBar);
        MailRewardGrid.AddChild(TempMailRewardBar);
        TempMailRewardBar.localScale = Vector3.one;
        TempMailRewardBar.name = "MailRewardBar" + id; //各项奖励按钮命名需要独立，点击触发的是按钮名称加上ID来实现的
        RewardList.Add(TempMailRewardBar);
    }

    /// <summary>
    ///     获取邮件中的信息
    /// </summary>
    public void GetMailRewardList()
    {
        // With no saved rewards the list is set to null and the JSON backup array is left as it
        // was.
        if (PlayerData.GetMailRewardCount() < 1)
        {
            MailRewardList = null;
            return;
        }
        // The saved value is parsed as a JSON array whose elements carry id, count and desc; id is
        // cast to a TipType.
        var rewardsJson = JsonMapper.ToObject<JsonData>(PlayerData.MailRewardJson);
        MailRewardList = new MailReward[rewardsJson.Count];
        MailRewardJsonArr = new string[rewardsJson.Count];
        for (var i = 0; i < rewardsJson.Count; i++)
        {
            // Each element is serialized again and kept, so GetRewardSuccess can pass
            // PlayerData.RemoveMailReward the text of that same entry.
            MailRewardJsonArr[i] = rewardsJson[i].ToJson();
            // MailReward is a struct, so these writes go straight into the array elements that
            // were just allocated.
            MailRewardList[i].type = (TipsManager.TipType) (int) rewardsJson[i]["id"];
            MailRewardList[i].count = (int) rewardsJson[i]["count"];
            MailRewardList[i].desc = (string) rewardsJson[i]["desc"];
        }
    }

    public override void OnClick(GameObject obj)
    {
        // All clicks are ignored while IsDelay is set.
        if (IsDelay)
        {
            return;
        }
        switch (obj.name)
        {
            case "Close":
                PlayHideAnimation();
                MainUIMediator.ClosePopupUI(trans);
                break;
            case "GetBtn":
                for (var i = 0; i < MailRewardList.Length; i++)
                {
                    // The clicked button sits two levels below its bar, so a grandparent named
                    // MailRewardBar3 gives reward index 3.
                    if (obj.transform.parent.parent.name.Equals("MailRewardBar" + i))
                    {
                        // IsDelay blocks other clicks until GetRewardSuccess clears it. The button
                        // is hidden so the row cannot be claimed again until InitReward shows it
                        // on a later opening.
                        IsDelay = true;
                        GetRewardId = i;
                        obj.SetActive(false);
                        GetRewardSuccess();
                        break;
                    }
                }
                break;
        }
    }

    public override void HideAnimationeEnd()
    {
        // Runs when the hide animation ends: resets the scroll, hides the form, then destroys
        // every clone from index 1 up and clears the list. Index 0 is the template and stays in
        // the scene for the next Init.
        MailRewardListView.ResetPosition();
        Hide();
        //方便下次显示时的初始化，全部删除所有项以后初始化模板构建个项
        if (RewardList != null)
        {
            for (var i = 1; i < RewardList.Count; i++) //0保留，因为它是模板
            {
                Destroy(RewardList[i].gameObject);
            }
            RewardList.Clear();
        }
    }

    public override void Hide()
    {
        // Hides the reward list root; Init shows it again only when there are rewards.
        MailListView.gameObject.SetActive(false);
        base.Hide();
    }

    /// <summary>
    ///     初始化激活领奖项
    /// </summary>
    /// <param name="rewardid">领奖ID</param>
    private void InitReward(int rewardid)
    {
        // The row's collider is turned off here. Only ShowAnimationEnd turns it back on, and only
        // when there are more than four rewards.
        RewardList[rewardid].collider.enabled = false;
        RewardList[rewardid].gameObject.SetActive(true);
        // At most one of the five icon children is shown, the one matching the reward type; for
        // any other type, such as TipLevelKey, all five stay hidden.
        RewardList[rewardid].Find("bg/Icon/Coins")
            .gameObject.SetActive(MailRewardList[rewardid].type == TipsManager.TipType.TipCoins);
        RewardList[rewardid].Find("bg/Icon/EndlessStartSprints")
            .gameObject.SetActive(MailRewardList[rewardid].type == TipsManager.TipType.TipEndlessStartSprint);
        RewardList[rewardid].Find("bg/Icon/EndlessRadars")
            .gameObject.SetActive(MailRewardList[rewardid].type == TipsManager.TipType.TipEndlessRadar);
        RewardList[rewardid].Find("bg/Icon/EndlessComboLastTimes")
            .gameObject.SetActive(MailRewardList[rewardid].type == TipsManager.TipType.TipEndlessComboLastTime);
        RewardList[rewardid].Find("bg/Icon/EndlssScoreAddition")
            .gameObject.SetActive(MailRewardList[rewardid].type == TipsManager.TipType.TipEndlessScoreAddition);
        RewardList[rewardid].Find("bg/Info").GetComponent<UILabel>().text = MailRewardList[rewardid].desc;
        RewardList[rewardid].Find("bg/GetBtn").gameObject.SetActive(true);
    }

    /// <summary>
    ///     领奖成功
    /// </summary>
    public void GetRewardSuccess()
    {
        // Clears IsDelay, removes the claimed entry from saved mail data, refreshes the gift
        // button dot on the car select form and shows a tip with the reward's type and count.
        IsDelay = false;
        PlayerData.RemoveMailReward(MailRewardJsonArr[GetRewardId]);
        UISelectCarForm.Instance.UpdateGiftCenterButtDot();
        TipsManager.AddTip(MailRewardList[GetRewardId].type, MailRewardList[GetRewardId].count);
        // Adds the count to the current stat. A coin reward of 100 with 250 coins held calls
        // UpdateCoins(350) and refreshes the top bar. Types not listed here only get the tip.
        switch (MailRewardList[GetRewardId].type)
        {
            case TipsManager.TipType.TipCoins:
                PlayerData.UpdateCoins(PlayerData.Coins + MailRewardList[GetRewardId].count);
                MainUIMediator.UpdateTopBar();
                break;
            case TipsManager.TipType.TipEndlessStartSprint:
                PlayerData.UpdateEndlessStartSprints(PlayerData.EndlessStartSprints + MailRewardList[GetRewardId].count);
                break;
            case TipsManager.TipType.TipEndlessRadar:
                PlayerData.UpdateEndlessRadars(PlayerData.EndlessRadars + MailRewardList[GetRewardId].count);
                break;
            case TipsManager.TipType.TipEndlessComboLastTime:
                PlayerData.UpdateEndlessComboLastTimes(PlayerData.EndlessComboLastTimes +
                                                       MailRewardList[GetRewardId].count);
                break;
            case TipsManager.TipType.TipEndlessScoreAddition:
                PlayerData.UpdateEndlessScoreAddition(PlayerData.EndlessScoreAddition +
                                                      MailRewardList[GetRewardId].count);
                break;
            case TipsManager.TipType.TipLevelKey:
                PlayerData.UpdateLevelKeys(PlayerData.LevelKeys + MailRewardList[GetRewardId].count);
                break;
            case TipsManager.TipType.TipPetLotteryCard:
                PlayerData.UpdatePetLotteryCards(PlayerData.PetLotteryCards + MailRewardList[GetRewardId].count);
                break;
        }
        // Saves once, after both the entry removal and the stat change.
        PlayerData.SavaData();
    }

    /// <summary>
    ///     显示动画结束
    /// </summary>
    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
        // Rows keep the collider that InitReward disabled unless there are more than four rewards;
        // with five or more, the collider of every row in RewardList is enabled.
        if (MailRewardList != null && MailRewardList.Length > 4)
        {
            for (var i = 0; i < RewardList.Count; i++)
            {
                RewardList[i].collider.enabled = true;
            }
        }
    }

    /// <summary>
    /// A parsed reward: type comes from the JSON id, count is added to the matching stat, and desc
    /// fills the row's Info label.
    /// </summary>
    public struct MailReward
    {
        public TipsManager.TipType type;
        public int count;
        public string desc;
    }
}
