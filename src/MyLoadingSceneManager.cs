/*
 * Forwards a scene name straight to SceneManager.LoadScene.
 */
using UnityEngine.SceneManagement;

public class MyLoadingSceneManager
{
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
