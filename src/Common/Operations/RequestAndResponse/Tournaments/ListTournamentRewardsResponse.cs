/*
 * Returns a list of reward items in field-number dictionary form, with an extension method that
 * rebuilds CountableItemDTO objects.
 */
using Common.Operations.DataTransferObjects;
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
    public class ListTournamentRewardsResponse : BaseResponse 
	{
		public ListTournamentRewardsResponse ()
		{
		}

        /// <summary>
        /// Flattens each reward DTO to a dictionary; this is the same encoding used by the
        /// claim-rewards response under the same code 52.
        /// </summary>
        public ListTournamentRewardsResponse(IEnumerable<CountableItemDTO> rewards)
        {
            TournamentRewards = rewards.ToDictionaryList();
        }

		[DataMember(Code = 52, IsOptional = false)]
		public List<Dictionary<byte /*field number in the list*/, object /*field value*/>> TournamentRewards { get; private set; }
	}

    public static class ListTournamentRewardsResponseExt
    {
        /// <summary>
        /// Reverses the constructor's encoding so callers work with CountableItemDTO instead of raw
        /// dictionaries.
        /// </summary>
        public static IEnumerable<CountableItemDTO> GetTournamentRewards(this ListTournamentRewardsResponse response)
        {
            return response.TournamentRewards.ToDTOEnumerable<CountableItemDTO>();
        }
    }
}
