/*
 * A player's entry in a tournament: the tournament summary, the ids of the fighters taking part,
 * their bracket, their placement and stage, and flags for elimination and claimed rewards. The
 * tournament is held as a byte-keyed dictionary built from a TournamentDTO, and GetTournament
 * converts it back.
 */
using System.Collections.Generic;
using System.Linq;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects.Tournament
{
    public class TournamentTeamDTO : BaseDTO
    {
        public TournamentTeamDTO()
        {}

        public TournamentTeamDTO(TournamentDTO tournamentDTO, IEnumerable<long> fighterIds, long bracketId, short placement, short placementStage, bool isEliminated, bool hasClaimedRewards)
        {
            Tournament = tournamentDTO.ToDictionary();
            // ToArray copies the sequence at construction, so later changes to the source
            // collection do not reach this object. An empty sequence gives an empty array.
            FighterIds = fighterIds.ToArray();
            BracketId = bracketId;
            TournamentPlacement = placement;
            TournamentPlacementStage = placementStage;
            IsEliminated = isEliminated;
            HasClaimedRewards = hasClaimedRewards;
        }

        [DataMember(Code = 47)]
        public Dictionary<byte, object> Tournament
        {
            get;
            set;
        }

        [DataMember(Code = 0)]
        public long[] FighterIds
        {
            get;
            set;
        }

        /// <summary>
        /// Uses the same code 12 as TournamentBracketDTO.BracketId.
        /// </summary>
        [DataMember(Code = 12)]
        public long BracketId
        {
            get;
            set;
        }

        [DataMember(Code = 48)]
        public short TournamentPlacement
        {
            get;
            set;
        }

        [DataMember(Code = 49)]
        public short TournamentPlacementStage
        {
            get;
            set;
        }

        [DataMember(Code = 50)]
        public bool IsEliminated
        {
            get;
            set;
        }

        [DataMember(Code = 51)]
        public bool HasClaimedRewards
        {
            get;
            set;
        }
    }

    public static class TournamentTeamDTOExt
    {
        public static TournamentDTO GetTournament(this TournamentTeamDTO teamDTO)
        {
            // Rebuilds a TournamentDTO from the dictionary stored by the constructor.
            return teamDTO.Tournament.ToDTO<TournamentDTO>();
        }
    }
}
