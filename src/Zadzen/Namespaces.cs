// Namespaces of the maker's framework that src files import but take no type from.
namespace Zadzen.ByteParser
{
}

namespace Zadzen_Extentions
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
