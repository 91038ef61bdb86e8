// Namespaces that the tournament screens import and take no type from: declared so that their using lines resolve.
namespace Common.Models.JsonModels
{
}

namespace Common.Models.TemplateModels.Tournaments
{
}

namespace Common.Packages
{
}

namespace Common.Resources
{
}

namespace Common.Operations.Handlers
{
}

namespace Common.Operations.DataTransferObjects.RequestAndResponse
{
}

namespace Zadzen.Common.Tasks
{
}

namespace Zadzen.DataModels
{
}

namespace Zadzen.Paralax
{
}

namespace Zadzen.Operations.Message
{
}

namespace Zadzen.Operations.Messages.Client.Request.Tournament
{
}

namespace Zadzen.Operations.Operation
{
}
