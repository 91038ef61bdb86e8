// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): there are no scenes here,
// so a load is a blank that completes on the next frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            Debug.Log("[SceneManager] Load " + sceneName);
            EngineHost.After(0f, () => operation.isDone = true);
            return operation;
        }
    }
}
