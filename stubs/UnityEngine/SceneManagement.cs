// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): there are no scenes here,
// so a load is a blank (its root object with the components registered for it) that completes on the next frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene { public string name; }

    public static class SceneManager
    {
        // Host API: the components of a scene's root object, made when the scene loads (there are no scene files here).
        public static readonly System.Collections.Generic.Dictionary<string, System.Type[]> SceneRoots = new System.Collections.Generic.Dictionary<string, System.Type[]>();

        // The scene last loaded (a single-mode load replaces the one before).
        private static string activeScene = "";
        private static GameObject sceneRoot;

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            Debug.Log("[SceneManager] Load " + sceneName);
            EngineHost.After(0f, () =>
            {
                // A single-mode load unloads the scene before: its root goes.
                if (sceneRoot != null) Object.Destroy(sceneRoot);
                sceneRoot = null;
                System.Type[] components;
                if (SceneRoots.TryGetValue(sceneName, out components))
                {
                    sceneRoot = new GameObject(sceneName);
                    foreach (var component in components) sceneRoot.AddComponent(component);
                }
                activeScene = sceneName;
                operation.isDone = true;
            });
            return operation;
        }
    }
}
