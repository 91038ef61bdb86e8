/*
 * Empty reply to a user info update.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UpdateUserInfoResponse : BaseResponse
    {
        public UpdateUserInfoResponse()
        {
        }
    }
}
