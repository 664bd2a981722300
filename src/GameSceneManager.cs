using UnityEngine.SceneManagement;

public static class GameSceneManager
{
    public static GameScene currentScene;
    /// <summary>
    /// The scene that was current before the last change of scene; reloading the current scene
    /// keeps it.
    /// </summary>
    public static GameScene lastDifferentScene;

    public static void Load(GameScene scene)
    {
        if (scene != currentScene)
        {
            lastDifferentScene = currentScene;
            currentScene = scene;
        }
        SceneManager.LoadScene(scene.ToString());
    }
}
