// Namespaces of the maker's framework that src files import but take no type from.
namespace Zadzen.ByteParser
{
}

namespace Zadzen_Extentions
{
}

// Imported by some src/Common enums that take no engine type from it; an empty declaration in another
// assembly (stubs/) would not make the namespace exist for this one.
namespace UnityEngine
{
}

// Imported by Common/Types/Items/BaseItem.cs, which takes no type from it.
namespace Common.Providers
{
}
