/*
 * Names the user whose gym is wanted, by a long id under code 225.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GymInfoRequest : BaseRequest
    {
        public GymInfoRequest()
        {
        }

        public GymInfoRequest(long userId)
        {
            UserId = userId;
        }

        [DataMember(Code = 225)]
        public long UserId { get; private set; }
    }
}
