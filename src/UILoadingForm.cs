/*
 * Runs a timed loading screen. StartLoad picks a random tip, a random character and world prefab,
 * and a duration of 2 to 3 seconds. Each frame, Update then advances progress, drives the slider
 * and widens a clip panel. Once the duration is reached, it loads the scene named in
 * LoadSceneName. When IsSlpash is set, Start begins this itself and schedules a cloud sign-in two
 * seconds later; otherwise nothing advances until StartLoad is called, because loadtime stays zero
 * until then.
 */
using System;
using UnityEngine;

/// <summary>
///     开场UI界面、加载界面、结束界面
/// </summary>
public class UILoadingForm : BasePopupUI
{

    /// <summary>
    ///     加载进度条
    /// </summary>
    public UISlider ProgressBar;

    /// <summary>
    ///     进度条裁剪面板
    /// </summary>
    public UIPanel SlipBlockPanel;

    /// <summary>
    ///     随机提示信息
    /// </summary>
    public UILabel TipInfo;

    /// <summary>
    ///     人物出现位置
    /// </summary>
    public Transform ManPos;

    /// <summary>
    ///     地图出现位置
    /// </summary>
    public Transform WorldPos;

    /// <summary>
    ///     场景摄像机
    /// </summary>
    public Transform WorldCamera;

    /// <summary>
    ///     是否为开场界面
    /// </summary>
    public bool IsSlpash;

    /// <summary>
    /// The scene name passed to Application.LoadLevelAsync when the simulated load finishes.
    /// </summary>
    public static string LoadSceneName = "UI";
    public static int LoadFormId = Notifications.SHOW_MAIN_FORM;
    /// <summary>
    /// StartLoad shows one entry, picked at random, as the TipInfo text.
    /// </summary>
    private static readonly string[] Tips = {
        "第三关通关后才可以解锁无尽模式。",
        "每十分钟回复一点体力，最大值30点。",
        "进入无尽模式每次需要消耗5点体力值。",
        "升级车辆可以让你更容易获得高分。",
        "连续combo可以快速积攒氮气。",
        "试试换个角色，体验不一样的精彩。",
        "试试换辆座驾，可以让你更容易通关。",
        "升级道具可以让你更容易获得高分。",
        "首次通关关卡可以获得相应星级奖励。",
        "氮气冲击可以摧毁前方的所有路障。",
        "收集金币，解锁更多的角色和座驾吧。",
        "近距离躲避路障将被视为擦肩而过。",
        "如果游戏卡顿，可以清理下手机内存。",
        "如果游戏卡顿，可以关闭音乐、音效。",
        "冲击无尽模式排行榜，每周奖励丰厚。",
        "每日都来签到，金币、宝箱等你拿。",
        "擦肩而过会获得短暂的加速冲刺效果。",
        "每次擦肩而过都可以增加相应的得分。",
        "推荐使用一键满级来升级座驾属性。",
        "购买VIP特权，每天可额外领取奖励。",
        "购买VIP特权，免费获得座驾－气垫船。",
        "VIP特权加成多，很多小伙伴已经购买。"
    };

    /// <summary>
    ///     进度条宽度
    /// </summary>
    private readonly float ProgressBarWidth = 400.0f;

    /// <summary>
    ///     运行时进度
    /// </summary>
    private float progress;

    /// <summary>
    ///     预加载时间
    /// </summary>
    private float loadtime;

    /// <summary>
    ///     裁剪面板参数
    /// </summary>
    private Vector4 Clip;

    private void Start()
    {
        // Only an instance marked as the splash screen starts loading on its own.
        if (IsSlpash)
        {
            Debug.Log(	DTCarsData.Instance.CarsAmount);
            Debug.Log(	PetsData.Instance.PetsAmount);
            Debug.Log(	DailyMissionManager.Instance.ActivenessPoint.Length);
            enabled = false;
            ProgressBar.gameObject.SetActive(false);
            // The sign-in call runs two seconds after this point, while the loading bar is already
            // advancing.
            DelayInvoke.delayDo(() => {
                IvyFacade.Instance.SignInIvyCloud(IvyFacade.Instance.GetUniqueIdentifier());
                
            }, 2f);
            enabled = true;
            StartLoad();
        }
    }

    public void StartLoad()
    {
        RenderSettings.fog = false;
        WorldCamera.gameObject.SetActive(true);
        // Random.Range with int bounds excludes the upper bound, so every index of Tips can be
        // picked.
        TipInfo.text = Tips[UnityEngine.Random.Range(0, Tips.Length)];
        //设置进度条长度
        Clip = SlipBlockPanel.baseClipRegion;
        // The duration is 2 to 3 seconds. Progress then restarts from 0, so SimulateProgress
        // begins running.
        loadtime = UnityEngine.Random.Range(2.0f, 3.0f); //设置载入时间
        progress = loadtime;
        ProgressBar.gameObject.SetActive(false);
        progress = 0.0f;
        ProgressBar.gameObject.SetActive(true);
        if (ManPos != null)
        {
            // Picks one of Man0 to Man4 from Resources and places it at the anchor with zero local
            // position and rotation and unit scale; the world below does the same with World0 to
            // World2.
            var t = (Transform) Instantiate(Resources.Load<Transform>("Car/Man" + UnityEngine.Random.Range(0, 5)));
            t.parent = ManPos;
            t.localPosition = t.localEulerAngles = Vector3.zero;
            t.localScale = Vector3.one;
        }
        if (WorldPos != null)
        {
            var t = (Transform) Instantiate(Resources.Load<Transform>("World/World" + UnityEngine.Random.Range(0, 3)));
            t.parent = WorldPos;
            t.localPosition = t.localEulerAngles = Vector3.zero;
            t.localScale = Vector3.one;
        }
    }

    private void Update()
    {
        SimulateProgress();
    }

    /// <summary>
    ///     开始加载
    /// </summary>
    private void SimulateProgress()
    {
        // The guard fails once progress reaches loadtime, so the scene load is requested only
        // once. Before StartLoad both values are zero and nothing runs.
        if (progress < loadtime)
        {
            progress += Time.deltaTime;
            ProgressBar.value = progress / loadtime;
            AdjustSlipBlockPanel();
            if (progress >= loadtime)
            {
                Application.LoadLevelAsync(LoadSceneName);
            }
        }
    }

    /// <summary>
    ///     调整裁剪面板区域
    /// </summary>
    private void AdjustSlipBlockPanel()
    {
        // Width is the progress fraction of 400, and x keeps the left edge at -200 plus a 15-unit
        // inset that shrinks to 0. At fraction 0.5: z = 200 and x = 100 + 7.5 - 200 = -92.5; at
        // fraction 1: z = 400 and x = 0.
        Clip.z = ((progress / loadtime) * ProgressBarWidth);
        Clip.x = Clip.z / 2 + (1 - (progress / loadtime)) * 15 - ProgressBarWidth / 2;
        SlipBlockPanel.baseClipRegion = Clip;
    }

    public override void OnClick(GameObject obj)
    {
    }

    public override void HideAnimationeEnd()
    {
    }

    public override void Hide()
    {
        base.Hide();
        // Also turns off the world camera that StartLoad enabled.
        WorldCamera.gameObject.SetActive(false);
    }
}
