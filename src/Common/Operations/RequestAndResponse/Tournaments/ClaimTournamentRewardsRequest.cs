/*
 * Asks to claim the rewards of one tournament, sending only its id as a required field.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
    public class ClaimTournamentRewardsRequest : BaseRequest 
	{
		public ClaimTournamentRewardsRequest (long tournamentId)
		{
			TournamentId = tournamentId;
		}
		
		[DataMember(Code = 2, IsOptional = false)]
		public long TournamentId{ get; set; }
	}
}
