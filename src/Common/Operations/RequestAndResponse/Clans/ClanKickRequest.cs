/*
 * Request to remove a user from a clan, sending only the user's id under required code 1, with no
 * clan id.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse.Clans
{
    public class ClanKickRequest : BaseRequest
    {
        public ClanKickRequest(long userId)
        {
            UserId = userId;
        }

        [DataMember(Code = (byte)1, IsOptional = false)]
        public long UserId { get; set; }
    }
}
