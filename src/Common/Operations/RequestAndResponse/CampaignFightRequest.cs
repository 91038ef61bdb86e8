/*
 * Request to start a campaign fight for one fighter, optionally against a chosen opponent and with
 * a tactics dictionary; only FighterId is required.
 */
using System.Collections.Generic;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class CampaignFightRequest : BaseRequest
    {

        public CampaignFightRequest()
        {
        }

        /// <summary>
        /// A null opponentId leaves OpponentId null. For example, (7, null) gives fighter 7 with no
        /// opponent, and omitting tactics leaves Tactics null.
        /// </summary>
        public CampaignFightRequest(long fighterId, long? opponentId, Dictionary<byte, object> tactics = null)
        {
            FighterId = fighterId;
            if (opponentId != null)
                OpponentId = opponentId.Value;
            Tactics = tactics;
        }
            
        [DataMember(Code = (byte)142, IsOptional = false)]
        public long FighterId { get; private set; }

        [DataMember(Code = (byte)38, IsOptional = true)]
        public long? OpponentId { get; private set; }

        [DataMember(Code = (byte)81, IsOptional = true)]
        public Dictionary<byte, object> Tactics { get; private set; }
    }
}
