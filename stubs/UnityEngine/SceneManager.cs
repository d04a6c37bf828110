// Stand-in for UnityEngine (Unity engine): UnityEngine.SceneManagement (scenes are builders registered with EngineLoop)
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineLoop.LoadScene(sceneName, false); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.LoadScene(sceneName, mode == LoadSceneMode.Additive); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineLoop.LoadSceneAsync(sceneName, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return EngineLoop.LoadSceneAsync(sceneName, mode == LoadSceneMode.Additive);
        }
        public static bool UnloadScene(string sceneName) { return EngineLoop.UnloadScene(sceneName); }
    }
}
