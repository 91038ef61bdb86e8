/*
 * Declares no properties and needs no constructor arguments.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class RestingFightersRequest : BaseRequest
    {
        public RestingFightersRequest()
        {
        }
    }
}
