using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It loads the splash scene, ticks frames, hands the player's
/// taps and swipes to the game, and prints what a player would see. Commands come from standard
/// input, or from the file named on the command line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Scenes.Register();
        Engine.LoadScene(Scenes.Splash);
        ShowSplash();

        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click": Click(arg); break;
                case "swipe": Swipe(arg); break;
                case "wait": Wait(arg); break;
                case "show": Console.Write(Show()); break;
                case "prefs": Prefs(); break;
                case "quit": Engine.Quit(); return 0;
                default: Console.WriteLine("commands: click <path> | swipe left|right|up|down | wait <seconds> | show | prefs | quit"); break;
            }
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>
    /// Ticks the splash until the lobby comes up, printing the loading bar, then shows the lobby.
    /// </summary>
    private static void ShowSplash()
    {
        Console.WriteLine("== " + Engine.loadedScene + " ==");
        UISlider bar = GameObject.Find("/LoadingRoot/LoadingCam/UILoadingForm/ProgressBar").GetComponent<UISlider>();
        for (int i = 0; i < 50 && Engine.loadedScene == Scenes.Splash; i++)
        {
            Engine.Run(0.5f);
            if (Engine.loadedScene == Scenes.Splash) Console.WriteLine("loading " + (int)(bar.value * 100) + "%");
        }
        Engine.Run(0.5f);
        Console.Write(Show());
    }

    /// <summary>
    /// A tap on the object at that path: button 0 goes down over it and, on the next frame, up, when
    /// OnClick(button) goes to the nearest component up the hierarchy that has one. A ray from the
    /// pointer hits the object meanwhile. An object whose collider is off takes no tap.
    /// </summary>
    public static void Click(string path)
    {
        GameObject button = GameObject.Find(path);
        if (!button.activeInHierarchy)
        {
            Console.WriteLine(path + " is not on screen");
            return;
        }
        if (!button.collider.enabled)
        {
            Console.WriteLine(path + " takes no click");
            return;
        }
        string scene = Engine.loadedScene;
        Physics.tapped = button;
        Input.mouseDown[0] = Input.mouseHeld[0] = true;
        Engine.Tick();
        Input.mouseDown[0] = Input.mouseHeld[0] = false;
        Input.mouseUp[0] = true;
        bool taken = false;
        for (Transform t = button.transform; t != null && !taken; t = t.parent)
        {
            taken = t.GetComponents<MonoBehaviour>().Any(target => Engine.Send(target, "OnClick", button));
        }
        Engine.Tick();
        Input.mouseUp[0] = false;
        Physics.tapped = null;
        Console.WriteLine(taken ? "clicked " + button.name + (Engine.loadedScene != scene ? " == " + Engine.loadedScene + " ==" : "")
            : path + " takes no click");
    }

    /// <summary>
    /// A touch that begins, moves 100 pixels and ends over three frames; mouse button 0 goes down,
    /// is held and comes up with it.
    /// </summary>
    public static void Swipe(string direction)
    {
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 delta = direction == "left" ? new Vector2(-100, 0) : direction == "right" ? new Vector2(100, 0)
            : direction == "up" ? new Vector2(0, 100) : new Vector2(0, -100);
        TouchPhase[] phases = { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended };
        for (int i = 0; i < phases.Length; i++)
        {
            Vector2 at = i == 0 ? start : start + delta;
            Input.touches = new[] { new Touch { phase = phases[i], position = at } };
            Input.mousePosition = at;
            Input.mouseDown[0] = i == 0;
            Input.mouseHeld[0] = i < 2;
            Input.mouseUp[0] = i == 2;
            Engine.Tick();
        }
        Input.touches = new Touch[0];
        Input.mouseUp[0] = false;
        Console.WriteLine("swiped " + direction);
    }

    private static void Wait(string seconds)
    {
        string scene = Engine.loadedScene;
        Engine.Run(float.Parse(seconds, System.Globalization.CultureInfo.InvariantCulture));
        if (Engine.loadedScene != scene) Console.WriteLine("== " + Engine.loadedScene + " ==");
    }

    /// <summary>
    /// The forms on screen, each with its visible labels' texts and sprites, then the tips.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
        {
            BaseUI form = go.GetComponent<BaseUI>();
            if (form != null)
            {
                text.AppendLine("[" + go.name + "]");
                Widgets(go.transform, text);
            }
            if (go.GetComponent<TipsManager>() != null)
            {
                foreach (UILabel tip in go.GetComponentsInChildren<UILabel>().Where(l => l.text != ""))
                {
                    text.AppendLine("tip: " + tip.text);
                }
            }
        }
        return text.ToString();
    }

    private static void Widgets(Transform parent, StringBuilder text)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf || child.GetComponent<BaseUI>() != null) continue;
            // GetComponents, not GetComponent: a stand-in component is added when asked for and missing.
            foreach (UILabel label in child.GetComponents<UILabel>().Where(l => l.text != ""))
            {
                text.AppendLine("  " + child.name + ": " + label.text);
            }
            foreach (UISprite sprite in child.GetComponents<UISprite>().Where(s => s.spriteName != ""))
            {
                text.AppendLine("  " + child.name + " (" + sprite.spriteName + ")");
            }
            Widgets(child, text);
        }
    }

    private static void Prefs()
    {
        foreach (KeyValuePair<string, string> e in PlayerPrefs.Entries())
        {
            Console.WriteLine(e.Key + " = " + e.Value);
        }
    }
}
