// Stand-in for the Unity engine (UnityEngine.SceneManagement, UnityEngine.AsyncOperation): scenes are builders registered with Engine.RegisterScene.
namespace UnityEngine
{
    // A scene load in progress: progress reaches 0.9, then the scene loads once allowSceneActivation is true.
    public class AsyncOperation : YieldInstruction
    {
        internal readonly int scene;
        internal AsyncOperation(int scene) { this.scene = scene; }

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At once: every scene object but the DontDestroyOnLoad ones goes, then the scene's builder runs.
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.LoadSceneAsync(sceneBuildIndex);
    }
}
