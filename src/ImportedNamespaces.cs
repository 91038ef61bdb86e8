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

// Namespaces that the training screen elements import and take no type from.
namespace Zadzen.Paralax
{
}

namespace Zadzen.Operations.Message
{
}

namespace Zadzen.Common.Tasks
{
}

namespace Common.Operations.Messages.Client.Request.GymTraining
{
}

// Namespaces that ShopTrainers imports and takes no type from.
namespace Common.Models.TemplateModels
{
}

namespace Common.Operations.RequestAndResponse.Buying.Market
{
}

namespace Common.Packages
{
}
