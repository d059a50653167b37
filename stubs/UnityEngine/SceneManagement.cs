// A stand-in for the Unity engine's scene loading, not the engine: examples/Play hands in the scene builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // every object of the current scene, in the order made
    public static readonly List<GameObject> objects = new List<GameObject>();

    public static Action<int> builder;

    public static void LoadScene(int sceneBuildIndex)
    {
        objects.Clear();
        builder(sceneBuildIndex);
    }
}
