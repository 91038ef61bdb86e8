/*
 * Asks for tournament teams, optionally filtered by tournament type and state as raw byte codes.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
	public class ListTournamentTeamsRequest : BaseRequest
	{
		public ListTournamentTeamsRequest (byte? type = null, byte? state = null)
		{
			TournamentType = type;
            TournamentState = state;
		}
		
		[DataMember(Code = 4, IsOptional = true)]
		public byte? TournamentType{ get; set; }
		
		[DataMember(Code = 3, IsOptional = true)]
		public byte? TournamentState{ get; set; }
	}
}
