using UnityEngine;

/// <summary>
/// Base of the game's managers: Instance finds the component in the scene or creates it on a new GameObject.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Unity's == treats a destroyed instance as null, so a destroyed manager is found
            // again or recreated.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject singleton = new GameObject(typeof(T).Name);
                    _instance = singleton.AddComponent<T>();
                    // Only a manager created here survives scene loads. One found in the scene
                    // keeps its own lifetime.
                    DontDestroyOnLoad(singleton);
                }
            }
            return _instance;
        }
    }
}
