/*
 * Reply to a gym purchase, with no members beyond BaseResponse.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class BuyGymResponse : BaseResponse
    {
        

        public BuyGymResponse()
        {
        }

    }
}
