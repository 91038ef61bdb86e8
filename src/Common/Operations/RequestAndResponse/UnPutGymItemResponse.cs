/*
 * Empty reply to a remove-gym-item request.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UnPutGymItemResponse : BaseResponse
    {
        public UnPutGymItemResponse()
        {
        }
    }
}
