/*
 * Reply to an account sync; it adds no members to BaseResponse.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SyncAccountResponse : BaseResponse
    {
        public SyncAccountResponse()
        {
        }
    }
}
