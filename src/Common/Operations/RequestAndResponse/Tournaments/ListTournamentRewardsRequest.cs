/*
 * Asks for a tournament's rewards, optionally narrowed to one finishing placement, which is sent
 * only when given.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
    public class ListTournamentRewardsRequest : BaseRequest 
	{
		public ListTournamentRewardsRequest (long tournamentId, short? tournamentPlacement = null)
		{
            TournamentId = tournamentId;
			TournamentPlacement = tournamentPlacement;
		}

        [DataMember(Code = 2, IsOptional = false)]
		public long TournamentId { get; set; }
		
		[DataMember(Code = 48, IsOptional = true)]
		public short? TournamentPlacement{ get; set; }
	}
}
