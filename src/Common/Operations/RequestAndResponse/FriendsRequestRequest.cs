/*
 * Identifies one user by a long id under code 225, the code the user id fields of GymInfoRequest
 * and ManagerProfileInfoRequest also use.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FriendsRequestRequest : BaseRequest
    {
        public FriendsRequestRequest()
        {
        }

        public FriendsRequestRequest(long userId)
        {
            UserId = userId;
        }

        [DataMember(Code = 225)]
        public long UserId { get; private set; }
    }
}
