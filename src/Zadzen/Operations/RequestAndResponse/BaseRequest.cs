using Zadzen.Operations.DataTransferObjects;

namespace Zadzen.Operations.RequestAndResponse
{
    // Base of the operation requests (their [DataMember] properties are the operation parameters).
    public abstract class BaseRequest : BaseDTO
    {
    }
}
