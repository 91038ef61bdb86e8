// Namespaces that the tournament screens import and take no type from: declared so that their using lines resolve.
namespace Common.Models.JsonModels
{
}

namespace Common.Models.TemplateModels.Tournaments
{
}

namespace Common.Resources
{
}

namespace Zadzen.Operations.Messages.Client.Request.Tournament
{
}

namespace Zadzen.Operations.Operation
{
}
