/*
 * Returns brackets as a list of field-number dictionaries, with extension methods that rebuild
 * TournamentBracketDTO objects.
 */
using Common.Operations.DataTransferObjects.Tournament;
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
	public class ListTournamentBracketsResponse : BaseResponse 
	{
		public ListTournamentBracketsResponse ()
		{
		}

        /// <summary>
        /// Each bracket DTO becomes one dictionary in the list, in the order the sequence yields
        /// them.
        /// </summary>
        public ListTournamentBracketsResponse(IEnumerable<TournamentBracketDTO> brackets)
        {
            TournamentBrackets = brackets.ToDictionaryList();
        }

		[DataMember(Code = 11, IsOptional = false)]
		public List<Dictionary<byte /*field number in the list*/, object /*field value*/>> TournamentBrackets { get; private set; }
	}

    public static class ListTournamentBracketsResponseExt
    {
        /// <summary>
        /// Converts the whole list back to DTOs; use this when more than one bracket may be
        /// returned.
        /// </summary>
        public static IEnumerable<TournamentBracketDTO> GetTournamentBrackets(this ListTournamentBracketsResponse response)
        {
            return response.TournamentBrackets.ToDTOEnumerable<TournamentBracketDTO>();
        }

        /// <summary>
        /// Converts only element 0; on an empty list the List indexer throws
        /// ArgumentOutOfRangeException, so call it only when at least one bracket is known to be
        /// present, for example after asking by a single BracketId.
        /// </summary>
        public static TournamentBracketDTO GetFirstBracket(this ListTournamentBracketsResponse response)
        {
            return response.TournamentBrackets[0].ToDTO<TournamentBracketDTO>();
        }
    }
}
