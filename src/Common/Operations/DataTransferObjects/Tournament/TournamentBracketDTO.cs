/*
 * Describes one bracket match-up in a tournament: the two fighters and their managers, gym names
 * and appearances, the winner, and the fights played, each under its own byte DataMember code.
 * Most per-side fields are nullable and optional, so either side may be absent from a bracket.
 * Nested data such as appearances and rounds is held as byte-keyed dictionaries. The
 * TournamentBracketExt extension methods turn those back into FighterAppearanceDTO and
 * FightSimpleDTO objects and answer questions about the outcome.
 */
using System.Collections.Generic;
using System.Linq;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects.Tournament
{
    public class TournamentBracketDTO : BaseDTO
    {
        public TournamentBracketDTO()
        { }

        [DataMember(Code = 12)]
        public long BracketId
        {
            get;
            set;
        }

        [DataMember(Code = 2)]
        public long TournamentId
        {
            get;
            set;
        }

        [DataMember(Code = 35)]
        public byte BracketType
        {
            get;
            set;
        }


        /// <summary>
        /// First and Second fields come in pairs with adjacent codes (18/19, 20/21, 22/23, 24/25,
        /// 26/27), so the same side picks the matching id, name, appearance and manager.
        /// </summary>
        [DataMember(Code = 18, IsOptional = true)]
        public long? FirstFighterId
        {
            get;
            set;
        }

        [DataMember(Code = 19, IsOptional = true)]
        public long? SecondFighterId
        {
            get;
            set;
        }


        [DataMember(Code = 20, IsOptional = true)]
        public string FirstFighterName
        {
            get;
            set;
        }

        [DataMember(Code = 21, IsOptional = true)]
        public string SecondFighterName
        {
            get;
            set;
        }


        [DataMember(Code = 22, IsOptional = true)]
        public Dictionary<byte, object> FirstFighterAppearance
        {
            get;
            set;
        }

        [DataMember(Code = 23, IsOptional = true)]
        public Dictionary<byte, object> SecondFighterAppearance
        {
            get;
            set;
        }


        [DataMember(Code = 24, IsOptional = true)]
        public long? FirstManagerId
        {
            get;
            set;
        }

        [DataMember(Code = 25, IsOptional = true)]
        public long? SecondManagerId
        {
            get;
            set;
        }


        [DataMember(Code = 26, IsOptional = true)]
        public string FirstManagerGymName
        {
            get;
            set;
        }

        [DataMember(Code = 27, IsOptional = true)]
        public string SecondManagerGymName
        {
            get;
            set;
        }


        /// <summary>
        /// UserLost treats a null WinnerManagerId as no loss for anyone.
        /// </summary>
        [DataMember(Code = 28, IsOptional = true)]
        public long? WinnerFighterId
        {
            get;
            set;
        }

        [DataMember(Code = 29, IsOptional = true)]
        public long? WinnerManagerId
        {
            get;
            set;
        }
        
        [DataMember(Code = 30, IsOptional = false)]
        public short TournamentStage
        {
            get;
            set;
        }

        /// <summary>
        /// Each element is one fight in dictionary form. GetLatestFightID takes the last element as
        /// the latest fight, so element order matters.
        /// </summary>
        [DataMember(Code = 31, IsOptional = true)]
        public List<Dictionary<byte, object>> Rounds
        {
            get;
            set;
        }

        [DataMember(Code = 32)]
        public byte TotalRounds
        {
            get;
            set;
        }

        [DataMember(Code = 33, IsOptional = true)]
        public int? NextRound
        {
            get;
            set;
        }

        [DataMember(Code = 34)]
        public int Seed
        {
            get;
            set;
        }

        [DataMember(Code = 36)]
        public int Created
        {
            get;
            set;
        }

        [DataMember(Code = 37)]
        public int Changed
        {
            get;
            set;
        }

        [DataMember(Code = 38, IsOptional = true)]
        public int? Finished
        {
            get;
            set;
        }
    }

    public static class TournamentBracketExt
    {
        /// <summary>
        /// Picks the first side's appearance dictionary when the flag is true, otherwise the second
        /// side's, and converts it to a FighterAppearanceDTO.
        /// </summary>
        public static FighterAppearanceDTO GetAppearanceDTO(this TournamentBracketDTO dto, bool firstFighter)
        {
            if (firstFighter)
                return dto.FirstFighterAppearance.ToDTO<FighterAppearanceDTO>();

            return dto.SecondFighterAppearance.ToDTO<FighterAppearanceDTO>();
        }

        /// <summary>
        /// Returns the Id of the last round's fight, or 0 when Rounds is null or empty. For
        /// example, three rounds give the third fight's Id.
        /// </summary>
        public static long GetLatestFightID(this TournamentBracketDTO dto)
        {
            if (dto.Rounds != null && dto.Rounds.Any())
            {
                var fight = dto.Rounds.Last().ToDTO<FightSimpleDTO>();
                return fight.Id;
            }

            return 0;
        }

        /// <summary>
        /// True only when a winner manager is set, the user manages one of the two sides, and the
        /// winner is someone else. Example: with managers 5 and 9 and winner 9, user 5 gives true,
        /// user 9 gives false, and user 7 gives false because they are not in the bracket. With no
        /// winner, every user gives false. Comparing a null manager id with userID yields false, so
        /// an empty side never matches.
        /// </summary>
        public static bool UserLost(this TournamentBracketDTO dto, long userID)
        {
            return
                (dto.WinnerManagerId != null &&
                 (dto.FirstManagerId == userID || dto.SecondManagerId == userID) && dto.WinnerManagerId.Value != userID);
        }

        /// <summary>
        /// Converts every entry in Rounds to a FightSimpleDTO and copies the result into a new
        /// list.
        /// </summary>
        public static List<FightSimpleDTO> GetFights(this TournamentBracketDTO dto)
        {
            return dto.Rounds.ToDTOEnumerable<FightSimpleDTO>().ToList();
        }
    }
}
