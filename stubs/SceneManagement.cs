// Plain stand-in for Unity's scene loading: one scene, which the example builds.
using System;

namespace UnityEngine.SceneManagement;

/// <summary>A scene, by its build index.</summary>
public struct Scene
{
    public int buildIndex;
}

/// <summary>Loads the one scene, index 0, at the end of the frame.</summary>
public static class SceneManager
{
    private static bool loading;

    public static event Action<Scene> sceneLoaded;

    public static Scene GetActiveScene() => new Scene();
    public static void LoadScene(int sceneBuildIndex) => loading = true;

    // The host's end of frame: the objects are dropped and sceneLoaded builds the scene again.
    internal static void EndFrame()
    {
        if (loading)
        {
            loading = false;
            GameObject.scene.Clear();
            sceneLoaded?.Invoke(new Scene());
        }
    }
}
