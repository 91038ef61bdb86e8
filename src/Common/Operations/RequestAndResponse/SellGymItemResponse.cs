/*
 * Reply to a gym item sale; it adds no members to BaseResponse.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SellGymItemResponse : BaseResponse
    {
        public SellGymItemResponse()
        {
        }
    }
}
