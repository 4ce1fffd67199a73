using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It loads the first scene and ticks frames.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Engine.RegisterScene("Splash", () => { });
        Engine.LoadScene("Splash");
        Engine.Run(1f);
        Engine.Quit();
        return 0;
    }
}
