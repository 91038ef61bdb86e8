/*
 * Returns the joined tournament as one field-number-to-value dictionary, and an extension method
 * rebuilds the TournamentDTO on the receiving side.
 */
using System.Linq;
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Common.Operations.DataTransferObjects.Tournament;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Tournaments
{
    public class JoinTournamentResponse : BaseResponse
    {
        public JoinTournamentResponse()
        {
        }

        public JoinTournamentResponse(TournamentDTO tournament)
        {
            Tournament = tournament.ToDictionary();
        }

        [DataMember(Code = 47, IsOptional = false)]
        public Dictionary<byte, object> Tournament { get; private set; }
    }

    public static class JoinTournamentResponseExt
    {
        /// <summary>
        /// Inverse of the constructor's ToDictionary; it reads Tournament directly, so it is only
        /// usable on a response whose Tournament was filled.
        /// </summary>
        public static TournamentDTO GetTournament(this JoinTournamentResponse response)
        {
            return response.Tournament.ToDTO<TournamentDTO>();
        }
    }
}
