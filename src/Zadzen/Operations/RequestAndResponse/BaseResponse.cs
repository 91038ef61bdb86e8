using Zadzen.Operations.DataTransferObjects;

namespace Zadzen.Operations.RequestAndResponse
{
    // Base of the operation responses (their [DataMember] properties are the response parameters).
    public abstract class BaseResponse : BaseDTO
    {
    }
}
