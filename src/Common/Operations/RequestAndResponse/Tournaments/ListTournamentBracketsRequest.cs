/*
 * Asks for tournament brackets, filtered by bracket id, tournament id, both or neither; each
 * filter is optional and null when omitted.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
    public class ListTournamentBracketsRequest : BaseRequest 
	{
		public ListTournamentBracketsRequest (long? bracketId = null, long? tournamentId = null)
		{
            BracketId = bracketId;
			TournamentId = tournamentId;
		}
		
		[DataMember(Code = 12, IsOptional = true)]
		public long? BracketId{ get; set; }
		
		[DataMember(Code = 2, IsOptional = true)]
		public long? TournamentId{ get; set; }
	}
}
