using UnityEngine;

namespace Common.Utils
{
    public static class ComponentExtensions
    {
        /// <summary>The component of type T on the same GameObject, added when it has none.</summary>
        public static T GetOrAddComponent<T>(this Component component) where T : Component
        {
            return component.gameObject.GetOrAddComponent<T>();
        }
    }
}
