// Stand-in for the engine's scene loading (UnityEngine.SceneManagement): the example builds each
// scene in code when it is loaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static readonly List<GameObject> loadedObjects = new List<GameObject>();

    public static Action<string> buildScene;

    // Objects made outside a scene woke when made; all but the kept ones are destroyed.
    public static void LoadScene(string sceneName)
    {
        MonoBehaviour.RunAwakes();
        foreach (GameObject go in loadedObjects.Where(o => !o.kept).ToArray())
            Object.Destroy(go);
        Time.levelClock.Restart();
        buildScene(sceneName);
        MonoBehaviour.RunAwakes();
        MonoBehaviour.RunPendingStarts();
        Console.WriteLine("Scene " + sceneName + " loaded");
    }
}
