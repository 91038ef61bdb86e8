// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): there are no scenes here,
// so a load is a blank (its root object with the components registered for it) that completes on the next frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        // Host API: the components of a scene's root object, made when the scene loads (there are no scene files here).
        public static readonly System.Collections.Generic.Dictionary<string, System.Type[]> SceneRoots = new System.Collections.Generic.Dictionary<string, System.Type[]>();

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            Debug.Log("[SceneManager] Load " + sceneName);
            EngineHost.After(0f, () =>
            {
                System.Type[] components;
                if (SceneRoots.TryGetValue(sceneName, out components))
                {
                    var root = new GameObject(sceneName);
                    foreach (var component in components) root.AddComponent(component);
                }
                operation.isDone = true;
            });
            return operation;
        }
    }
}
