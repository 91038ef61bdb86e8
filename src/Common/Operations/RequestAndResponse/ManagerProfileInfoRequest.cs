/*
 * Names the user whose manager profile is wanted, as a long id under code 225.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class ManagerProfileInfoRequest : BaseRequest
    {
        public ManagerProfileInfoRequest()
        {
        }

        public ManagerProfileInfoRequest(long userId)
        {
            UserId = userId;
        }

        [DataMember(Code = 225)]
        public long UserId { get; private set; }
    }
}
