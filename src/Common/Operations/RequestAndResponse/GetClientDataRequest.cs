/*
 * Declares no properties; it carries nothing beyond what BaseRequest defines.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GetClientDataRequest : BaseRequest
    {
        public GetClientDataRequest()
        {
        }
    }
}
