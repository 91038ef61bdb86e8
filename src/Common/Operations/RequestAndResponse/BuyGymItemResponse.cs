/*
 * Reply to a gym-item purchase; it declares no members beyond its BaseResponse base.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class BuyGymItemResponse : BaseResponse
    {
        

        public BuyGymItemResponse()
        {
        }

    }
}
