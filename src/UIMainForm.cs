/*
 * Drives the title screen. Start looks up the settings, title, about and notice nodes once,
 * registers the main UI mediator and, on the first start in the process only, requests mail and
 * the notice. Show plays the cover music, hides the settings submenu and brings in the title
 * animation after TitleDelay. Clicks route to sign-in, rank, exit, the sound and music toggles,
 * and the about and notice panels. Start plays the hide animation, whose end either enters the
 * first level directly or opens the car select form, depending on whether level 1 is locked.
 */
using System;
using NorvaDex.Interfaces;
using NorvaDex.Patterns;
using UnityEngine;

/// <summary>
///     游戏大厅基类接口
/// </summary>
public class UIMainForm : BaseUI
{

    /// <summary>
    /// Static, so the mail and notice requests in Start happen once per process even if this form
    /// starts again.
    /// </summary>
    private static bool IsFirstStart = true;

    public float TitleDelay; //显示延时

    private UISprite Sound;

    private UISprite Music;

    private UISprite SoundOff; //声音关闭标签

    private UISprite MusicOff; //音乐关闭标签

    private bool IsShowSetting; //设置子菜单显示隐藏

    private SpineControler TitleAnimation; //勇往直前动画

    private GameObject AboutTip;

    private GameObject NoticeTip;

    private UILabel NoticeLabel;
    private UITextList TextList;

    private void Start()
    {
        // Sets the target frame rate to 60 each time this form starts.
        Application.targetFrameRate = 60;
        if (trans == null)
        {
            trans = transform;
            TitleAnimation = trans.Find("Title").GetComponent<SpineControler>();
            Sound = trans.Find("Setting/Sound").GetComponent<UISprite>();
            Music = trans.Find("Setting/Music").GetComponent<UISprite>();
            SoundOff = Sound.transform.Find("Off").GetComponent<UISprite>();
            MusicOff = Music.transform.Find("Off").GetComponent<UISprite>();
            AboutTip = trans.Find("AboutTip").gameObject;
            NoticeTip = trans.Find("NoticeTip").gameObject;
            TextList = trans.Find("NoticeTip/ReadyBG/NoticeArea").GetComponent<UITextList>();
            NoticeLabel = trans.Find("NoticeTip/ReadyBG/NoticeArea/Notice").GetComponent<UILabel>();
            AddAnimatorControlerList(trans);
        }
        // The mediator is registered on every Start, not only the first.
        Facade.Instance.RegisterMediator(new MainUIMediator());
        if (IsFirstStart)
        {
            IsFirstStart = false;
            IvyFacade.Instance.RequestIvyMail(0, 9);
            IvyFacade.Instance.RequestIvyNotice(); //请求公告
        }
        MainUIMediator.ShowWhiteMask();
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
    }

    public override void Show()
    {
        base.Show();
        // Set to true so that the UpdateSetting call below flips it to false and hides the sound
        // and music buttons.
        IsShowSetting = true;
        //setting内背景音乐与音效文字切换
        UpdateSetting();
        AudioPlayer.instance.playMusic("封面");
        // The title is hidden and reset to its setup pose. After TitleDelay seconds it is shown
        // again, plays 02logo2 once and queues a looping 01logo1, passing the first entry's time
        // as the last argument.
        TitleAnimation.gameObject.SetActive(false);
        TitleAnimation.SpineAnimation.skeleton.SetSlotsToSetupPose();
        StartCoroutine(DelayTime.DelayToDo(() =>
        {
            TitleAnimation.gameObject.SetActive(true);
            TitleAnimation.SpineAnimation.skeleton.SetSlotsToSetupPose();
            TitleAnimation.AddAnimation(0, "01logo1", true, TitleAnimation.Play(0, "02logo2", false).time);
            // Clicks are taken once the title is up.
            IsDelay = false;
        }, TitleDelay));
        AboutTip.SetActive(false);
        HideNotice();
        PlayShowAnimation();
    }

    public override void Hide()
    {
        base.Hide();
        TitleAnimation.gameObject.SetActive(false);
    }

    public override void OnClick(GameObject obj)
    {
        // Clicks are ignored while delayed, or when the mediator reports that this form is not the
        // current one.
        if (IsDelay || !MainUIMediator.isCurrentTransform(trans))
        {
            return;
        }
        switch (obj.name)
        {
            case "Start":
                PlayHideAnimation();
                break;
            case "Sign":
                Facade.Instance.SendNotification((int) Game.GameAction.EnterSignInForm);
                break;
            case "Rank":
                Facade.Instance.SendNotification((int) Game.GameAction.ShowRankForm);
                break;
            case "Exit":
                // The time reward interval is saved before the quit call.
                UITimeRewardForm.StaticSaveTimeInterval();
                IvyFacade.Instance.OnQuit();
                break;
            case "Sound":
                // The flag is flipped and stored through PlayerData first, so UpdateSound reads
                // the new value.
                PlayerData.UpdateIsSoundOn(!PlayerData.IsSoundOn);
                UpdateSound();
                break;
            case "Music":
                PlayerData.UpdateIsMusicOn(!PlayerData.IsMusicOn);
                UpdateMusic();
                break;
            case "Setting":
                UpdateSetting();
                break;
            case "About":
                ShowAbout();
                break;
            case "Complaint":
                // Opens the feedback page in a web view, with the app id and user id added as
                // query parameters.
                IvyFacade.Instance.ShowInWebView("http://feedback.example:8080/cloud/feedback/cn/index.php?appid=" +
                                                 IvyFacade.Instance.GetAppId() + "&uid=" +
                                                 IvyFacade.Instance.GetIvyUID());
                break;
            case "MoreGame":
                IvyFacade.Instance.ShowMoreGame(true);
                break;
            case "CloseAbout":
                HideAbout();
                break;
            case "CloseNoticeTip":
                HideNotice();
                // Closing the notice requests sales and blocks clicks for one second.
                IvyFacade.Instance.RequestIvySales(1, LANG_CODE.LANG_CHINESE_SIMPLE, true);                  
                    IsDelay = true;   
                    StartCoroutine(DelayTime.DelayToDo(() =>
                    {
                        IsDelay = false;
                    }, 1f));
                
                break;
        }
    }

    /// <summary>
    ///     显示隐藏设置子菜单
    /// </summary>
    private void UpdateSetting()
    {
        IsShowSetting = !IsShowSetting;
        if (IsShowSetting)
        {
            ShowSetting();
        }
        else
        {
            HideSetting();
        }
    }

    /// <summary>
    ///     显示设置子菜单
    /// </summary>
    private void ShowSetting()
    {
        Sound.gameObject.SetActive(true);
        Music.gameObject.SetActive(true);
        UpdateSound();
        UpdateMusic();
    }

    /// <summary>
    ///     隐藏设置子菜单
    /// </summary>
    private void HideSetting()
    {
        Sound.gameObject.SetActive(false);
        Music.gameObject.SetActive(false);
    }

    /// <summary>
    ///     修改声音开启关闭
    /// </summary>
    private void UpdateSound()
    {
        // When sound is off, the Off marker shows and the button is tinted black; when it is on,
        // the marker hides and the button stays white.
        SoundOff.gameObject.SetActive(!PlayerData.IsSoundOn);
        Sound.color = PlayerData.IsSoundOn ? Color.white : Color.black;
    }

    /// <summary>
    ///     修改音乐开启关闭
    /// </summary>
    private void UpdateMusic()
    {
        MusicOff.gameObject.SetActive(!PlayerData.IsMusicOn);
        Music.color = PlayerData.IsMusicOn ? Color.white : Color.black;
    }

    public override void HideAnimationeEnd()
    {
        // Clears IsDelay. While level 1 is locked, it sets level id 0 and Level mode and goes
        // straight into the game scene; once level 1 is unlocked, the form hides and the car
        // select form opens.
        IsDelay = false;
        if (PlayerData.IsLevelLocked(1))
        {
            Player.ChoseLevelId = 0;
            Game.gameMode = Game.GameMode.Level;
            Facade.Instance.SendNotification((int) Game.GameAction.EnterGameScene);
        }
        else
        {
            Hide();
            Facade.Instance.SendNotification((int) Game.GameAction.EnterSelectCarForm);
        }
    }

    /// <summary>
    ///     开启About
    /// </summary>
    private void ShowAbout()
    {
        AboutTip.SetActive(true);
    }

    /// <summary>
    ///     关闭About
    /// </summary>
    private void HideAbout()
    {
        AboutTip.SetActive(false);
    }

    public void ShowNotice(string str)
    {
        // An empty or null notice skips the panel and goes straight to the same sales request that
        // closing the panel makes.
        if(string.IsNullOrEmpty(str)){
            IvyFacade.Instance.RequestIvySales(1, LANG_CODE.LANG_CHINESE_SIMPLE, true);
            return;
        }
        NoticeTip.SetActive(true);
        var aControlers = NoticeTip.GetComponentsInChildren<AnimatorControler>();
        foreach (var aControler in aControlers)
        {
            aControler.Show();
        }
        // The text is split on carriage returns and each line is appended to the text list, after
        // which scrollValue is set to 0.
        var lines = str.Split('\r');
        for(int i = 0;i<lines.Length;i++){
            TextList.Add(lines[i]);
        }
        TextList.scrollValue = 0;
    }
    private void HideNotice(){
        NoticeTip.SetActive(false);
    }
}
