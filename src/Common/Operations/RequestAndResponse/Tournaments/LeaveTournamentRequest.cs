/*
 * Asks to leave a tournament, optionally naming only some fighters.
 */
using System.Collections.Generic;
using System.Linq;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;
namespace Common.Operations.RequestAndResponse.Tournaments
{
    public class LeaveTournamentRequest : BaseRequest
    {
        /// <summary>
        /// When fighterIds is null FighterIds stays null, which matches its optional marking;
        /// otherwise the sequence is copied into an array.
        /// </summary>
        public LeaveTournamentRequest(long tournamentId, IEnumerable<long> fighterIds = null)
        {
            TournamentId = tournamentId;
            if (fighterIds != null)
            {
                FighterIds = fighterIds.ToArray();
            }
        }

        [DataMember(Code = 2, IsOptional = false)]
        public long TournamentId { get; set; }

        [DataMember(Code = 0, IsOptional = true)]
        public long[] FighterIds { get; set; }
    }
}
