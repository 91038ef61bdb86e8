using UnityEngine.SceneManagement;

namespace Assets.Scripts.User
{
    /// <summary>
    /// The engine's scenes as the screens ask for them.
    /// </summary>
    public static class SceneManagerHelper
    {
        public static string ActiveSceneName
        {
            get { return SceneManager.GetActiveScene().name; }
        }
    }
}
