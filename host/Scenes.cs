using System;
using UnityEngine;

/// <summary>
/// The scenes as the engine's part: which project components sit where, and the few scene values
/// that pick a mode. No art and no layout: every other object the code looks up is blank.
/// </summary>
public static class Scenes
{
    public const string Splash = "Loading";

    private static readonly Type[] LobbyPopups = {
        typeof(UIDailyRewardForm), typeof(UIDailyMissionForm), typeof(UIGiftCenterForm), typeof(UILotteryForm),
        typeof(UIShopForm), typeof(UITimeRewardForm), typeof(UIBuyCoinsForm), typeof(UIBuyPowerForm),
        typeof(UIVipForm), typeof(UIUpgradeCarForm), typeof(UIReadyForm), typeof(UIEndlessReadyForm),
        typeof(UIEndlessMatchForm), typeof(UIRankForm), typeof(UIGiftForm), typeof(UIRolesGiftForm),
        typeof(UIAstronautAndUFOForm), typeof(UIRecommendForm)
    };

    private static readonly Type[] RacePopups = {
        typeof(UIPauseForm), typeof(UIVictoryForm), typeof(UIReviveForm), typeof(UIFailedForm),
        typeof(UIEndlessCompleteForm), typeof(UIEndlessPauseForm), typeof(UIUpgradeCarForm), typeof(UIRolesGiftForm),
        typeof(UIAstronautAndUFOForm), typeof(UIBuyCoinsForm), typeof(UIVipForm), typeof(UIRecommendForm),
        typeof(UIStarRewardForm), typeof(UIGiftForm), typeof(UIRankForm)
    };

    public static void Register()
    {
        Engine.RegisterScene(Splash, BuildSplash);
        Engine.RegisterScene(GameConfig.SCENE_MAIN_UI, BuildLobby);
        Engine.RegisterScene(GameConfig.SCENE_GAME, BuildRace);
        for (int i = 0; i < Global.TOTAL_CAR; i++)
        {
            Engine.RegisterPrefab("Car/PlayerCar" + i, typeof(PlayerCar));
            Engine.RegisterPrefab("Car/NpcCar" + i, typeof(NpcCar));
        }
    }

    private static void BuildSplash()
    {
        Engine.Place<AudioPlayer>("/AudioPlayer");
        Engine.Place<RemoveSplash>("/RemoveSplash");
        Engine.Place<UILoadingForm>("/LoadingRoot/LoadingCam/UILoadingForm").IsSlpash = true;
    }

    private static void BuildLobby()
    {
        PlaceShared(LobbyPopups);
        Animators("/PopupUI/Anchor/UILotteryForm/", "PetLevel", "PetStar/Start1", "PetStar/Start2", "PetStar/Start3",
            "ShowResult/ShowResult/PetInfo/PetStar/Start1", "ShowResult/ShowResult/PetInfo/PetStar/Start2",
            "ShowResult/ShowResult/PetInfo/PetStar/Start3");
        Animators("/PopupUI/Anchor/UIEndlessReadyForm/", "AddtionEffect/Animation");

        // The garage and the map start before the title, whose Start registers the mediator.
        Engine.Place<UISelectCarForm>("/MainUI/Anchor/UISelectCarForm");
        Engine.Place<UITopBar>("/MainUI/Anchor/UISelectCarForm/TopBar");
        // The map scrolls four layers; its level buttons sit on the last.
        UIBigMapForm map = Engine.Place<UIBigMapForm>("/MainUI/Anchor/UIBigMapForm");
        map.Layers = new Transform[4];
        for (int i = 0; i < map.Layers.Length; i++)
        {
            map.Layers[i] = map.Map.Find("Layer" + i);
        }
        map.Offsets = new float[] { 1f, 1f, 1f, 1f };
        Engine.Place<UITopBar>("/MainUI/Anchor/UIBigMapForm/TopBar");
        for (int i = 1; i <= 30; i++)
        {
            Engine.Place<LevelButton>("/MainUI/Anchor/UIBigMapForm/Map/Layer3/LevelButton" + i).LevelId = i - 1;
        }
        Engine.Place<SpineControler>("/MainUI/Anchor/UIMainForm/Title");
        Engine.Place<UIMainForm>("/MainUI/Anchor/UIMainForm");
    }

    private static void BuildRace()
    {
        PlaceShared(RacePopups);
        // The treasure box's table: what a box may hold, its weight, and the least and most of it.
        UIStarRewardForm box = GameObject.Find("/PopupUI/Anchor/UIStarRewardForm").GetComponent<UIStarRewardForm>();
        box.LotteryTypeArr = new[] {
            UILotteryForm.LotteryResultType.Coins, UILotteryForm.LotteryResultType.EndlessStartSprints,
            UILotteryForm.LotteryResultType.EndlessRadars, UILotteryForm.LotteryResultType.EndlessComboLastTimes,
            UILotteryForm.LotteryResultType.EndlessScoreAddition, UILotteryForm.LotteryResultType.LevelKey,
            UILotteryForm.LotteryResultType.PetCard };
        box.RateArr = new[] { 40, 10, 10, 10, 10, 10, 10 };
        box.MinValueArr = new[] { 100, 1, 1, 1, 1, 1, 1 };
        box.MaxValueArr = new[] { 500, 1, 1, 1, 1, 1, 1 };
        Animators("/PopupUI/Anchor/UIEndlessCompleteForm/VIP/", "VIPGift1/Show", "VIPGift2/Show", "VIPGift3/Show");
        const string hud = "/GameUI/Anchor/UIGameForm/";
        for (int i = 1; i <= 5; i++)
        {
            Engine.Place<SpineControler>(hud + "Life/Life" + i);
        }
        Engine.Place<SpineControler>(hud + "SpineAnimation");
        Animators(hud, "TargetTips", "PetSkill/ReadyBG", "EndlessDistance");
        // The HUD starts before the race, which reads its Instance.
        Engine.Place<UIGameForm>("/GameUI/Anchor/UIGameForm");
        Engine.Place<Game>("/MainCamera");
    }

    /// <summary>
    /// What the lobby and the race both hold: the sound, the loading form, the popups and the tips.
    /// The tips sit inactive until a mediator turns them on, after PlayerData is read; the power
    /// clock that shares their object starts then too.
    /// </summary>
    private static void PlaceShared(Type[] popups)
    {
        Engine.Place<AudioPlayer>("/AudioPlayer");
        Engine.Place<UILoadingForm>("/LoadingRoot/LoadingCam/UILoadingForm");
        foreach (Type popup in popups)
        {
            Engine.Place("/PopupUI/Anchor/" + popup.Name, popup);
        }
        Animators("/PopupUI/Anchor/UIUpgradeCarForm/", "UpgradeFullAnim/Animation");
        GameObject.Find("/PopupUI/Anchor/TipsManager").SetActive(false);
        Engine.Place<TipsManager>("/PopupUI/Anchor/TipsManager");
        Engine.Place<TimeTriger>("/PopupUI/Anchor/TipsManager");
    }

    /// <summary>
    /// The animator controllers the forms fetch by path. With no clips they play no entry
    /// animation, so no form waits on them.
    /// </summary>
    private static void Animators(string parent, params string[] paths)
    {
        foreach (string path in paths)
        {
            Engine.Place<AnimatorControler>(parent + path).进场动画延时 = -1f;
        }
    }
}
