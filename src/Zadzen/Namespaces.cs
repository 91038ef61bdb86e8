// Namespaces of the maker's framework that src files import but take no type from.
namespace Zadzen.ByteParser
{
}

// Imported by Common/Types/Items/BaseItem.cs, which takes no type from it.
namespace Common.Providers
{
}

// Imported by AnimationMoveList.cs, which takes no type from it.
namespace Zadzen.Resources
{
}

// Imported by the fight files, which take no type from them.
namespace Zadzen.Operations.Unity3d
{
}

namespace Zadzen.Extentions.Unity3d
{
}

// The maker's component helpers for Unity (TestFightScreen).
namespace Zadzen.Logger.Unity3d
{
    public static class ComponentExt
    {
        // The component of type T on the component's GameObject, added when it has none.
        public static T GetOrAddComponent<T>(this UnityEngine.Component component) where T : UnityEngine.Component
        {
            // A destroyed component cannot reach its gameObject, and Unity then throws, so call
            // this only on live components.
            return component.gameObject.GetOrAddComponent<T>();
        }
    }
}
