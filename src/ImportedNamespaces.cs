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

// Namespaces that the fight files import and take no type from.
namespace Common.Operations.Request
{
}

namespace Common.Operations.DataTransferObjects.Items
{
}

namespace Common.Operations.DataTransferObjects.Bases
{
}

namespace CustomNetwork.Operations.FriendOperations
{
}

namespace Assets.Scripts.UI
{
}

namespace Assets.Scripts.Helpers
{
}
