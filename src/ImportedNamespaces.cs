// Namespaces that LoadingManager imports and takes no type from: declared so that its using lines resolve.
namespace CommonComponents
{
}

namespace PotatoExtensions
{
}

namespace Common.EnumExtensions
{
}
