/*
 * Returns tournament teams as field-number dictionaries, with an extension method that turns them
 * back into TournamentTeamDTO objects.
 */
using Common.Operations.DataTransferObjects.Tournament;
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
	public class ListTournamentTeamsResponse : BaseResponse 
	{
		public ListTournamentTeamsResponse ()
		{
		}

        /// <summary>
        /// Each team DTO is converted to one dictionary, keeping the input order, since only
        /// dictionaries are carried in the response.
        /// </summary>
        public ListTournamentTeamsResponse(IEnumerable<TournamentTeamDTO> teams)
        {
            TournamentTeams = teams.ToDictionaryList();
        }

		[DataMember(Code = 1, IsOptional = false)]
		public List<Dictionary<byte /*field number in the list*/, object /*field value*/>> TournamentTeams { get; private set; }
	}

    public static class ListTournamentTeamsResponseExt
    {
        /// <summary>
        /// Reverses the encoding done in the constructor; reads TournamentTeams directly, so it
        /// needs a response whose list was filled.
        /// </summary>
        public static IEnumerable<TournamentTeamDTO> GetTournamentTeams(this ListTournamentTeamsResponse response)
        {
            return response.TournamentTeams.ToDTOEnumerable<TournamentTeamDTO>();
        }
    }
}
