/*
 * Asks for an administrative operation on one tournament, identified by id, with the operation
 * sent as a raw byte code.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
	public class AdminTournamentRequest : BaseRequest 
	{
		public AdminTournamentRequest (long tournamentId, byte operation)
		{
			TournamentId = tournamentId;
			Operation = operation;
		}
		
		/// <summary>
		/// Casts the enum to byte, so an AdminTournamentOperation value above 255 would be
		/// truncated; this gives the same wire form as passing the byte directly.
		/// </summary>
		public AdminTournamentRequest (long tournamentId, AdminTournamentOperation operation)
		{
			TournamentId = tournamentId;
			Operation = (byte) operation;
		}
		
		[DataMember(Code = 0, IsOptional = false)]
		public long TournamentId{ get; set; }
		
		[DataMember(Code = 120, IsOptional = false)]
		public byte Operation{ get; set; }
	}
}
