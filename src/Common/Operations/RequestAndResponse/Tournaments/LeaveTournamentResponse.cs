/*
 * Empty reply to a leave-tournament request.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
    public class LeaveTournamentResponse : BaseResponse
    {
    }
}
