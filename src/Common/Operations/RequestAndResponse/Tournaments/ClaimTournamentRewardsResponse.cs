/*
 * Returns the rewards granted by a claim, flattened for transport.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
    public class ClaimTournamentRewardsResponse : BaseResponse
    {
        public ClaimTournamentRewardsResponse()
        {
        }

        /// <summary>
        /// ToDictionaryList turns each reward DTO into a dictionary from field number to field
        /// value, keeping the sequence order, because the wire form holds only such dictionaries
        /// rather than DTO objects.
        /// </summary>
        public ClaimTournamentRewardsResponse(IEnumerable<CountableItemDTO> rewards)
        {
            TournamentRewards = rewards.ToDictionaryList();
        }

        [DataMember(Code = 52, IsOptional = false)]
        public List<Dictionary<byte /*field number in the list*/, object /*field value*/>> TournamentRewards {
            get;
            private set;
        }
    }
}
