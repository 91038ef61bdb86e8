/*
 * Reply to a clan kick, with no members beyond BaseResponse.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;
using Common.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse.Clans
{
    public class ClanKickResponse : BaseResponse
    {}
}
