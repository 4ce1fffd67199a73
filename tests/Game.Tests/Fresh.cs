using System.IO;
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
    }
}
