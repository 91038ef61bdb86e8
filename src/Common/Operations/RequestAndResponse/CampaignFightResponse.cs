/*
 * Result of a campaign fight: the fight as a byte-keyed dictionary plus any countable-item reward,
 * exposed through the ICountableItemsResponse and IFightResponse interfaces.
 */
using System.Collections.Generic;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse.Interfaces;

namespace Common.Operations.RequestAndResponse
{
    public class CampaignFightResponse : BaseResponse, ICountableItemsResponse, IFightResponse
    {
        public CampaignFightResponse()
        {
        }

        public CampaignFightResponse(FightDTO fight, IEnumerable<CountableItemDTO> reward)
        {
            Fight = fight.ToDictionary();
            // A null reward leaves CountableItems null, which its optional code 179 allows.
            if(reward != null)
                CountableItems = reward.ToDictionaryList();
        }

        [DataMember(Code = (byte)179, IsOptional = true)]
        public List<Dictionary<byte, object>> CountableItems { get; private set; }

        [DataMember(Code = (byte)40, IsOptional = false)]
        public Dictionary<byte, object> Fight { get; private set; }
    }
}
