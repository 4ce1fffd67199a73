using System.IO;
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
        PlayerPrefs.Reload();
        Engine.Reset();
        Scenes.Register();
        UnityEngine.Random.source = new System.Random(1);
        // A scene left without its own exit still has its mediator registered.
        Facade.Instance.RemoveMediator(typeof(GameUIMediator).Name);
        Facade.Instance.RemoveMediator(typeof(MainUIMediator).Name);
    }

    /// <summary>The lobby as the start builds it, after its first frame (the mediator registers then).</summary>
    protected static void Lobby()
    {
        Engine.LoadScene(GameConfig.SCENE_MAIN_UI);
        Engine.Tick();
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
}
