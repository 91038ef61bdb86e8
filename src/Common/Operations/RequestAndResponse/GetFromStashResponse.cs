/*
 * Declares no properties, like GetFromStashRequest.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GetFromStashResponse : BaseResponse
    {
        public GetFromStashResponse()
        {
        }
    }
}
