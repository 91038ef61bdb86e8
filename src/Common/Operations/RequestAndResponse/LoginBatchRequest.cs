/*
 * Declares no properties and needs no input.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class LoginBatchRequest : BaseRequest
    {
        public LoginBatchRequest()
        {
        }
    }
}
