/*
 * Declares no properties; it carries no data of its own.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class PutGymItemResponse : BaseResponse
    {
        public PutGymItemResponse()
        {
        }
    }
}
