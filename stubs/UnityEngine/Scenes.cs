// Stand-in for the Unity engine's scene loading: SceneManager, Scene and AsyncOperation.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's, it has no completed event or allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = EngineHost.ActiveSceneName };

        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineHost.RequestLoad(sceneName);
    }
}
