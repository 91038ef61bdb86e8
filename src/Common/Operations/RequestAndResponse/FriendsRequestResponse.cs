/*
 * Declares no properties; any content comes from BaseResponse.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class FriendsRequestResponse : BaseResponse
    {
        public FriendsRequestResponse()
        {
        }
    }
}
