/*
 * Declares no properties or constructor parameters.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GetGymsRequest : BaseRequest
    {
        public GetGymsRequest()
        {
        }
    }
}
