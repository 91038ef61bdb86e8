/*
 * Declares no properties and takes no constructor arguments.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GetFromStashRequest : BaseRequest
    {
        public GetFromStashRequest()
        {
        }
    }
}
