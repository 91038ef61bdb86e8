using UnityEngine;

// The maker's GameObject helpers.
public static class GameObjectExtensions
{
    // The component of type T on the GameObject, added when it has none.
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T found = gameObject.GetComponent<T>();
        return found != null ? found : gameObject.AddComponent<T>();
    }
}
