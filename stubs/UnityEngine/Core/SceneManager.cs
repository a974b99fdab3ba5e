// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes by name. Engine scenes are not written:
// loading one unloads every object not kept by DontDestroyOnLoad and leaves an empty scene of that name.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string s_ActiveScene = "";
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = s_ActiveScene }; }
        // The scene is loaded at the start of the next frame, as in Unity.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            EngineLoop.s_PendingScene = sceneName;
            EngineLoop.s_PendingOp = op;
            return op;
        }
        internal static void RaiseLoaded() { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
    }
}
