using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean world with its own persistentDataPath and English as the system
/// language; Restart keeps the saves, as a second run of the game would.
/// </summary>
public abstract class TestWorld : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected TestWorld()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        EngineHost.Reset();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    /// <summary>The first scene (the managers), run for a frame.</summary>
    protected static void StartGame()
    {
        Scenes.Start();
        EngineHost.Frame();
    }

    protected static void Restart()
    {
        EngineHost.Reset();
        StartGame();
    }

    /// <summary>Loads a scene as the game's buttons do and runs a few frames.</summary>
    protected static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Run(0.2f);
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
