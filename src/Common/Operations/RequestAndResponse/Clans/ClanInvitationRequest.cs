/*
 * Invites a user to a clan: the user id goes under code 1 and the clan id under code 4. Both are
 * required and set by the only constructor.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse.Clans
{
    public class ClanInvitationRequest : BaseRequest
    {
        public ClanInvitationRequest(long userId, long clanId)
        {
            UserId = userId;
            ClanId = clanId;
        }

        [DataMember(Code = (byte)1, IsOptional = false)]
        public long UserId { get; set; }

        [DataMember(Code = (byte)4, IsOptional = false)]
        public long ClanId { get; set; }
    }
}
