using System.IO;
using System.Reflection;
using NorvaDex.Patterns;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start: an empty scene and an empty PlayerPrefs file of the test's own.</summary>
public abstract class Fresh
{
    protected Fresh()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N") + ".json");
        NewRun();
    }

    /// <summary>A new run of the game on the same store: no scene, and what was saved is read afresh.</summary>
    protected static void NewRun()
    {
        PlayerPrefs.Reload();
        Engine.Reset();
        Scenes.Register();
        UnityEngine.Random.source = new System.Random(1);
        // PlayerData reads the store again, subscribes to the SDK's answers afresh, and the power clock starts anew.
        PlayerData.IsInit = false;
        foreach (FieldInfo e in typeof(FacadeListener).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) e.SetValue(null, null);
        typeof(TimeTriger).GetField("hasInitInterval", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        // The run's player (chosen items, bonuses) is new, and the title asks for mail and notice again.
        typeof(Player).GetField("Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Player());
        typeof(UIMainForm).GetField("IsFirstStart", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
        // Init leaves a VIP's daily draw and endless starts at their defaults unless they are due.
        PlayerData.IsVipLottery = false;
        PlayerData.VipStartEndlessTime = PlayerData.SALT;
        // A scene left without its own exit still has its mediator registered.
        Facade.Instance.RemoveMediator(typeof(GameUIMediator).Name);
        Facade.Instance.RemoveMediator(typeof(MainUIMediator).Name);
    }

    /// <summary>What was saved, read afresh as the next run reads it.</summary>
    protected static void Reread()
    {
        PlayerData.IsInit = false;
        PlayerPrefs.Reload();
        PlayerData.Init();
    }

    /// <summary>Quits, as the start's quit does, and starts again into the lobby.</summary>
    protected static void Restart()
    {
        Engine.Quit();
        NewRun();
        Lobby();
    }

    /// <summary>The lobby as the start builds it, after its first frame (the mediator registers then).</summary>
    protected static void Lobby()
    {
        Engine.LoadScene(GameConfig.SCENE_MAIN_UI);
        Engine.Tick();
    }

    /// <summary>The lobby of a player past the tutorial, levels 1 to open unlocked and those before open at three stars.</summary>
    protected static void Veteran(int open)
    {
        Lobby();
        PlayerData.UpdateIsGuiding(false);
        for (int i = 0; i < PlayerData.GuideId.Length; i++) PlayerData.UpdateGuideId(i, false);
        for (int i = 0; i < open; i++)
        {
            PlayerData.UpdateLevels(i, PlayerData.LEVEL_DATA_STATE, i < open - 1 ? PlayerData.LEVEL_STAR_3 : PlayerData.LEVEL_UNLOCK);
        }
        Player.CurrentLevel = open - 1;
    }

    /// <summary>A level race entered from the lobby, as EnterGameScene does it.</summary>
    protected static void Race(int level)
    {
        Lobby();
        Game.gameMode = Game.GameMode.Level;
        Player.ChoseLevelId = level;
        Facade.Instance.SendNotification((int)Game.GameAction.EnterGameScene);
        Engine.Run(3.5f);
    }

    protected static T Form<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    /// <summary>A pooled item just ahead of the car's body, lane lanes to its side.</summary>
    protected static Item Ahead(string prefab, int lane)
    {
        PlayerCar car = PlayerCar.instance;
        Item item = Game.instance.getItem(prefab);
        item.isDynamic = true;
        item.transform.position = car.carBody.position + car.trans.forward + car.trans.right * (lane * Game.instance.roadWidth);
        item.reset();
        return item;
    }

    /// <summary>Obstacles met, each once the car's 3 s blink after a hit is over, until no life is left.</summary>
    protected static void Crash()
    {
        for (int i = 0; i < 10 && !PlayerCar.failed; i++)
        {
            Engine.Run(3.5f);
            Ahead("Obstacle", 0).updateState();
        }
        Engine.Run(0.5f);
    }
}
