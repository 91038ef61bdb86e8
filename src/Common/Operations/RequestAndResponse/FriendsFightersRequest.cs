/*
 * Sends an array of user ids under code 0, marked optional, to ask for those users' fighters.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FriendsFightersRequest : BaseRequest
    {
        public FriendsFightersRequest()
        {
        }

        /// <summary>
        /// Keeps the caller's array itself, so later changes to that array show in the request.
        /// </summary>
        public FriendsFightersRequest(long[] userIds)
        {
            UserIds = userIds;
        }

        [DataMember(Code = 0, IsOptional = true)]
        public long[] UserIds { get; private set; }
    }
}
