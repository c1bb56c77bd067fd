using UnityEngine;
using UnityEngine.SceneManagement;
public class GameSceneManager
{
    public const string SCENE_PATH_MAIN = "Assets/Scenes/Main.unity";
    public const string SCENE_PATH_TEST = "Assets/Scenes/Test.unity";
    /// <summary>
    /// When the requested scene is already active, reuse the existing SceneController or create one
    /// instead of reloading. Otherwise the scene is loaded by its path and a new SceneController,
    /// kept across the load, gets T.
    /// </summary>
    public T LoadScene<T>(string scenePath ) where T : Component
    {
        Scene activeScene = SceneManager.GetActiveScene();
        if(activeScene.path ==scenePath)
        {
            Debug.LogWarning("场景已经加载");
            GameObject sceneController = GameObject.Find("SceneController");
            if(sceneController ==null)
            {
                sceneController = new GameObject("SceneController");
                return sceneController.AddComponent(typeof(T)) as T;
            }
            // If the found SceneController has no T component, this returns null.
            return sceneController.GetComponent(typeof(T)) as T;
        }
        // LoadScene takes either a scene's name or its path.
        SceneManager.LoadScene(scenePath);
        // LoadScene takes effect at the end of the frame, so this object is created in the
        // outgoing scene and is kept across the load.
        GameObject go = new GameObject("SceneController");
        Object.DontDestroyOnLoad(go);
        return go.AddComponent(typeof(T)) as T;
    }
}
