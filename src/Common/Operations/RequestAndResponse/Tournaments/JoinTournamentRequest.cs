/*
 * Asks to enter a set of fighters into a tournament of a given fight type and tier.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
    public class JoinTournamentRequest : BaseRequest
    {
        /// <summary>
        /// The fighter sequence is copied into an array at construction, so later changes to the
        /// source collection do not reach the request; both enums are cast to byte for transport.
        /// </summary>
        public JoinTournamentRequest(IEnumerable<long> fighterIds, FightType type, TournamentTierType tier)
        {
            FighterIds = fighterIds.ToArray();
            TournamentType = (byte) type;
            TournamentTier = (byte) tier;
        }

        [DataMember(Code = 0, IsOptional = false)]
        public long[] FighterIds { get; set; }

        [DataMember(Code = 4, IsOptional = false)]
        public byte TournamentType { get; set; }

        [DataMember(Code = 5, IsOptional = false)]
        public byte TournamentTier { get; set; }
    }
}
