using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes of the menus. The color is the loading screen's fade color.
/// </summary>
public static class LoadingScreenManager
{
    public static void LoadScene(string name, Color color)
    {
        SceneManager.LoadScene(name);
    }

    /// <summary>
    /// Loads scene, then additiveScene on top of it (a level with its in-game menu).
    /// </summary>
    public static void LoadScenes(string scene, string additiveScene, Color color)
    {
        SceneManager.LoadScene(scene);
        SceneManager.LoadScene(additiveScene, LoadSceneMode.Additive);
    }
}
