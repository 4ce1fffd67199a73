/*
 * Popup that recommends the role or car chosen by RecommendManager.CurrentRecommend and lets the
 * player buy it. Show finds its child widgets once, fills labels and sliders through Init, then
 * plays the show animation. When that animation ends, ShowModel turns on the matching camera and
 * asks a mediator to show the model. The Get button starts billing with an id chosen per
 * recommendation, while close, continue, purchase success and purchase failure all play the hide
 * animation. HideAnimationeEnd then hides the model, closes the popup through whichever mediator
 * is registered, and either ends a test drive or sends the recommendation notifications.
 */
using UnityEngine;
using NorvaDex.Patterns;

public class UIRecommendForm : BasePopupUI {
    /// <summary>
    /// Turned on by ShowModel and off by Hide when the recommendation is a car; RolesCamera is
    /// handled the same way for roles.
    /// </summary>
    public Camera CarsCamera;//赛车模型摄像机
    public Camera RolesCamera;//角色模型摄像机

    private UILabel TitleLabel;

    /// <summary>
    /// Prices are indexed directly by role id 1 to 3, so the shown code never reads slot 0;
    /// CarsCost is indexed the same way by car id 1 to 7.
    /// </summary>
    private string[] RolesCost=new string[] {"","10元","12元","20元"};//角色价格
    private string[] CarsCost = new string[] { "", "8元", "8元", "12元", "25", "15元", "15元", "25元" };//赛车价格

    /// <summary>
    /// Role recommendation lines use the same role id indexing as RolesCost; cars take their lines
    /// from DTCarsData instead.
    /// </summary>
    private string[] RolesSuggestion = new string[] { "", "羊年羊来伴，快乐得高分", "我要做萌萌的招财童子", "全身铠甲，扫除一切障碍" };//角色推荐语

    private UILabel Suggestion;
    private UILabel Cost;

    //角色
    private Transform Roles;
    private UILabel RolesName;
    //角色-金币加成
    private Transform CoinsAdditionTrans;
    private UILabel CoinsAddition;
    //角色-分数加成
    private Transform ScoreAdditionTrans;
    private UILabel ScoreAddition;

    //赛车
    private Transform Cars;
    private UILabel CarName;
    private UISprite CarQuality;//赛车品质
    private UILabel CarSkill;
    //赛车-参数
    private UISlider SprintTimeSlider;//续航
    private UISlider SpeedSlider;//速度
    private UISlider GasSlider;//氮气
    //生命值
    private Transform[] LifeList;

    public override void Show()
    {
        base.Show();
        // trans is null only before the first show, so these lookups run once and the cached
        // references are reused on every later show. The paths must match the prefab hierarchy,
        // because a failed Find returns null and the chained GetComponent call then throws.
        if (this.trans == null)
        {
            trans = this.transform;

            TitleLabel = this.trans.Find("ReadyBG/ReadyBG2/Label").GetComponent<UILabel>();

            // Suggestion and Cost are shared by the role and car panels, so Init overwrites them
            // on every show.
            Suggestion = trans.Find("Suggestion").GetComponent<UILabel>();
            Cost = trans.Find("CostBG/Cost").GetComponent<UILabel>();

            //角色
            Roles = trans.Find("Roles");
            // Role widgets all sit under Roles and car widgets under Cars, so InitRoles and
            // InitCars can switch a whole group on or off at once.
            RolesName = Roles.Find("RolesName").GetComponent<UILabel>();
            CoinsAdditionTrans = Roles.Find("CoinsAddition");
            CoinsAddition = CoinsAdditionTrans.Find("CoinsAddition/Board/Addition").GetComponent<UILabel>();
            ScoreAdditionTrans = Roles.Find("ScoreAddition");
            ScoreAddition = ScoreAdditionTrans.Find("ScoreAddition/Board/Addition").GetComponent<UILabel>();

            //赛车
            Cars = trans.Find("Cars");
            CarName = Cars.Find("CarName").GetComponent<UILabel>();
            CarQuality = Cars.Find("CarQuality").GetComponent<UISprite>();
            CarSkill = Cars.Find("GSS/CarSkill").GetComponent<UILabel>();
            SprintTimeSlider = Cars.Find("GSS/SprintTime/Slider").GetComponent<UISlider>();
            SpeedSlider = Cars.Find("GSS/Speed/Slider").GetComponent<UISlider>();
            GasSlider = Cars.Find("GSS/Gas/Slider").GetComponent<UISlider>();

            //生命表示
            LifeList = new Transform[5];
            // Life1 through Life5 are cached into slots 0 to 4, and InitCars shows or hides them
            // by the car's life count.
            for (int i = 0; i < 5; i++)
            {
                LifeList[i] = Cars.Find("Life/Life"+(i+1));
            }

            AddAnimatorControlerList(trans);
        }

        // Init runs on every show, after the one-time lookups, because it writes the current
        // recommendation into those cached widgets.
        Init();

        PlayShowAnimation();
    }

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();

        // The model appears only after the show animation finishes, never in Show itself.
        ShowModel();
    }

    /// <summary>
    /// 播放模型演示动画
    /// </summary>
    public void ShowModel()
    {
        // Each case turns on the role or car camera, shows the model whose number matches the enum
        // name, and sets the title. If GameUIMediator exists and is registered with Facade, it
        // handles the model; otherwise MainUIMediator does. A recommendation type outside these
        // cases leaves the camera, model and title untouched.
        switch (RecommendManager.CurrentRecommend)
        {
            //角色推荐
            case RecommendManager.RecommendType.Role1:
                RolesCamera.gameObject.SetActive(true);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.ShowRole(1);
                }
                else
                {
                    MainUIMediator.ShowRole(1);
                }
                SetTitle(true);
                break;
            case RecommendManager.RecommendType.Role2:
                RolesCamera.gameObject.SetActive(true);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.ShowRole(2);
                }
                else
                {
                    MainUIMediator.ShowRole(2);
                }
                SetTitle(true);
                break;
            case RecommendManager.RecommendType.Role3:
                RolesCamera.gameObject.SetActive(true);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.ShowRole(3);
                }
                else
                {
                    MainUIMediator.ShowRole(3);
                }
                SetTitle(true);
                break;

            //赛车推荐
            case RecommendManager.RecommendType.Car1:
                CarsCamera.gameObject.SetActive(true);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.ShowCar(1);
                }
                else
                {
                    MainUIMediator.ShowCar(1);
                }
                SetTitle(false);
                break;
            case RecommendManager.RecommendType.Car2:
                CarsCamera.gameObject.SetActive(true);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.ShowCar(2);
                }
                else
                {
                    MainUIMediator.ShowCar(2);
                }
                SetTitle(false);
                break;
            case RecommendManager.RecommendType.Car3:
                CarsCamera.gameObject.SetActive(true);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.ShowCar(3);
                }
                else
                {
                    MainUIMediator.ShowCar(3);
                }
                SetTitle(false);
                break;
            case RecommendManager.RecommendType.Car5:
                CarsCamera.gameObject.SetActive(true);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.ShowCar(5);
                }
                else
                {
                    MainUIMediator.ShowCar(5);
                }
                SetTitle(false);
                break;
            case RecommendManager.RecommendType.Car6:
                CarsCamera.gameObject.SetActive(true);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.ShowCar(6);
                }
                else
                {
                    MainUIMediator.ShowCar(6);
                }
                SetTitle(false);
                break;
            case RecommendManager.RecommendType.Car4:
                CarsCamera.gameObject.SetActive(true);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.ShowCar(4);
                }
                else
                {
                    MainUIMediator.ShowCar(4);
                }
                SetTitle(false);
                break;
            case RecommendManager.RecommendType.Car7:
                CarsCamera.gameObject.SetActive(true);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.ShowCar(7);
                }
                else
                {
                    MainUIMediator.ShowCar(7);
                }
                SetTitle(false);
                break;
        }
    }

    /// <summary>
    /// 设置标题
    /// </summary>
    /// <param name="isRole"></param>
    private void SetTitle(bool isRole)
    {
        // Called from ShowModel, so the title changes after the show animation ends rather than in
        // Init.
        TitleLabel.text = isRole ? "大头推荐" : "赛车推荐";
    }

    public override void OnClick(GameObject obj)
    {
        // While IsDelay is set, every click is ignored, including Get.
        if (IsDelay)
        {
            return;
        }
        switch (obj.name)
        {
            // Close and Continue share the hide path; the rest of the teardown runs in
            // HideAnimationeEnd.
            case "Close":
            case "Continue":
                PlayHideAnimation();
                break;

            case "Get":
                // Each recommendation maps to a fixed billing id passed to DoBilling. If billing
                // is not supported, the click does nothing and the popup stays open. This branch
                // never hides the popup itself.
                switch (RecommendManager.CurrentRecommend)
                {
                    case RecommendManager.RecommendType.Role1:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(10);
                        }
                        break;
                    case RecommendManager.RecommendType.Role2:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(11);
                        }
                        break;
                    case RecommendManager.RecommendType.Role3:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(12);
                        }
                        break;
                    case RecommendManager.RecommendType.Car1:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(5);
                        }
                        break;
                    case RecommendManager.RecommendType.Car2:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(6);
                        }
                        break;
                    case RecommendManager.RecommendType.Car3:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(7);
                        }
                        break;
                    case RecommendManager.RecommendType.Car5:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(8);
                        }
                        break;
                    case RecommendManager.RecommendType.Car6:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(9);
                        }
                        break;
                    case RecommendManager.RecommendType.Car4:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(4);
                        }
                        break;
                    case RecommendManager.RecommendType.Car7:
                        if (IvyFacade.Instance.IsBillingSupported())
                        {
                            IvyFacade.Instance.DoBilling(3);
                        }
                        break;
                }
                break;

        }
    }

    public override void HideAnimationeEnd()
    {
        // Hide runs first, so the camera and model for the current recommendation are off before
        // the popup is closed.
        this.Hide();

        // This check tests MainUIMediator first, while ShowModel and Hide test GameUIMediator
        // first. The popup closes through the main UI when that mediator is registered, otherwise
        // through the game UI.
        if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
        {
            if (UISelectCarForm.Instance.PrepareToMap)//如果正在跳转，直接完成，避免覆盖推荐界面
            {
                UISelectCarForm.Instance.GoToMap();
            }

            MainUIMediator.ClosePopupUI(trans);
        }
        else
        {
            GameUIMediator.ClosePopupUI(trans);
        }

        // Test drive takes priority: when IsTestDrive is set, SendNotifications is skipped even if
        // IsRecommend is also set. With neither flag set, nothing further happens.
        if (RecommendManager.IsTestDrive)
        {
            RecommendManager.CloseTestDrive();
        }
        else if (RecommendManager.IsRecommend)
        {
            RecommendManager.SendNotifications();
        }
    }

    /// <summary>
    /// 购买成功
    /// </summary>
    public void DoBillingSuccess()
    {
        // Success hides the popup through the normal animation, so HideAnimationeEnd still closes
        // it and ends any test drive.
        PlayHideAnimation();

        if (RecommendManager.IsTestDrive)//如果是试驾
        {
            // The game form's test-drive button is hidden only when the purchase happened during a
            // test drive.
            UIGameForm.Instance.HideTestDriveButt();
        }
    }

    /// <summary>
    /// 购买失败
    /// </summary>
    public void DoBillingFailed()
    {
        // Failure closes the popup the same way as success, but leaves the test-drive button
        // alone.
        PlayHideAnimation();
    }

    public override void Hide()
    {
        // After base.Hide, the switch mirrors ShowModel: it turns off the camera and hides the
        // model whose number matches the enum name. It reads CurrentRecommend again, so that value
        // must not change between show and hide, or the wrong model would be hidden.
        base.Hide();
        switch (RecommendManager.CurrentRecommend)
        {
            //角色推荐
            case RecommendManager.RecommendType.Role1:
                RolesCamera.gameObject.SetActive(false);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.HideRole(1);
                }
                else
                {
                    MainUIMediator.HideRole(1);
                }
                break;
            case RecommendManager.RecommendType.Role2:
                RolesCamera.gameObject.SetActive(false);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.HideRole(2);
                }
                else
                {
                    MainUIMediator.HideRole(2);
                }
                break;
            case RecommendManager.RecommendType.Role3:
                RolesCamera.gameObject.SetActive(false);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.HideRole(3);
                }
                else
                {
                    MainUIMediator.HideRole(3);
                }
                break;


            //赛车推荐
            case RecommendManager.RecommendType.Car1:
                CarsCamera.gameObject.SetActive(false);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.HideCar(1);
                }
                else
                {
                    MainUIMediator.HideCar(1);
                }
                break;
            case RecommendManager.RecommendType.Car2:
                CarsCamera.gameObject.SetActive(false);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.HideCar(2);
                }
                else
                {
                    MainUIMediator.HideCar(2);
                }
                break;
            case RecommendManager.RecommendType.Car3:
                CarsCamera.gameObject.SetActive(false);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.HideCar(3);
                }
                else
                {
                    MainUIMediator.HideCar(3);
                }
                break;
            case RecommendManager.RecommendType.Car5:
                CarsCamera.gameObject.SetActive(false);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.HideCar(5);
                }
                else
                {
                    MainUIMediator.HideCar(5);
                }
                break;
            case RecommendManager.RecommendType.Car6:
                CarsCamera.gameObject.SetActive(false);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.HideCar(6);
                }
                else
                {
                    MainUIMediator.HideCar(6);
                }
                break;
            case RecommendManager.RecommendType.Car4:
                CarsCamera.gameObject.SetActive(false);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.HideCar(4);
                }
                else
                {
                    MainUIMediator.HideCar(4);
                }
                break;
            case RecommendManager.RecommendType.Car7:
                CarsCamera.gameObject.SetActive(false);
                if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
                {
                    GameUIMediator.HideCar(7);
                }
                else
                {
                    MainUIMediator.HideCar(7);
                }
                break;
        }
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void Init()
    {
        // Chooses InitRoles or InitCars with the number from the enum name. The Car cases are
        // listed out of order, but each passes its own number. An unmatched type leaves the
        // previous content on screen.
        switch (RecommendManager.CurrentRecommend)
        {
            case RecommendManager.RecommendType.Role1:
                InitRoles(1);
                break;
            case RecommendManager.RecommendType.Role2:
                InitRoles(2);
                break;
            case RecommendManager.RecommendType.Role3:
                InitRoles(3);
                break;
            case RecommendManager.RecommendType.Car1:
                InitCars(1);
                break;
            case RecommendManager.RecommendType.Car2:
                InitCars(2);
                break;
            case RecommendManager.RecommendType.Car3:
                InitCars(3);
                break;
            case RecommendManager.RecommendType.Car5:
                InitCars(5);
                break;
            case RecommendManager.RecommendType.Car6:
                InitCars(6);
                break;
            case RecommendManager.RecommendType.Car4:
                InitCars(4);
                break;
            case RecommendManager.RecommendType.Car7:
                InitCars(7);
                break;
        }
    }

    private void InitCars(int id)
    {
        // Only the car panel is shown, since the previous show may have been a role.
        Cars.gameObject.SetActive(true);
        Roles.gameObject.SetActive(false);

        // carsData is indexed by the same id as CarsCost, so the id must be valid in both.
        Suggestion.text = DTCarsData.Instance.carsData[id].Suggestion;
        Cost.text = CarsCost[id];
        
        // Shows the first Life icons: with Life = 3, indices 0, 1 and 2 are active and 3 and 4 are
        // hidden. A life of 5 or more shows all five icons; 0 or less shows none.
        for (int i = 0; i < 5; i++)
        {
            LifeList[i].gameObject.SetActive(i < DTCarsData.Instance.carsData[id].Life);
        }

        CarName.text = DTCarsData.Instance.carsData[id].Name;
        // The car's quality is used as an index into the sprite name table.
        CarQuality.spriteName = GameConfig.CARS_QUALITY_SPRITE[DTCarsData.Instance.GetCarQuality(id)];
        // Each slider takes the ability value returned for this car; NGUI slider values run from 0
        // to 1.
        SprintTimeSlider.value = DTCarsData.Instance.GetAbilityValue(id, DTCarsData.CarsAbility.SprintTime);
        SpeedSlider.value = DTCarsData.Instance.GetAbilityValue(id, DTCarsData.CarsAbility.Speed);
        GasSlider.value = DTCarsData.Instance.GetAbilityValue(id, DTCarsData.CarsAbility.Gas);
        CarSkill.text = DTCarsData.Instance.carsData[id].CarSkill;

    }

    private void InitRoles(int id)
    {
        // Mirror of InitCars: the car panel is hidden and the role panel shown.
        Cars.gameObject.SetActive(false);
        Roles.gameObject.SetActive(true);

        // Suggestion, cost and name are all looked up by role id 1 to 3.
        Suggestion.text = RolesSuggestion[id];
        Cost.text = RolesCost[id];
        RolesName.text = GameConfig.ROLES_NAME[id];

        // The addition type decides which bonus boxes are visible: coins only, score only, or
        // both. Any other value leaves both boxes as they were from the previous show.
        switch (GameConfig.ROLES_ADDITION[id])
        {
            case GameConfig.AddtionType.CoinsAddition:
                ScoreAdditionTrans.gameObject.SetActive(false);
                CoinsAdditionTrans.gameObject.SetActive(true);
                break;
            case GameConfig.AddtionType.ScoreAddition:
                ScoreAdditionTrans.gameObject.SetActive(true);
                CoinsAdditionTrans.gameObject.SetActive(false);
                break;
            case GameConfig.AddtionType.ScoreAndCoinsAddition:
                ScoreAdditionTrans.gameObject.SetActive(true);
                CoinsAdditionTrans.gameObject.SetActive(true);
                break;
        }

        // Both labels get the same percentage text whether or not their box is visible; for
        // example, a value of 15 gives "15%".
        ScoreAddition.text = CoinsAddition.text = GameConfig.ROLES_ADDITION_DATA[id] + "%";
    }

}
