/*
 * Carries one challenge between a red side and a blue side, each given by an id and a team of
 * GymVsGymFighterSimpleDTO fighters. The constructor turns each team into a list of byte-keyed
 * dictionaries that fits the DataMember layout. On the reading side, the ChallengeDTOExt methods
 * turn those lists back into typed fighter DTOs. All five members are marked as required.
 */
using Zadzen.Logger;
using Zadzen.Operations;
using Zadzen.ByteParser;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;
using System.Collections.Generic;

namespace Common.Operations.DataTransferObjects
{
    public class ChallengeDTO : BaseDTO
    {
        public ChallengeDTO() { }

        /// <summary>
        /// Each team is stored only as a dictionary list, and GetRedTeam and GetBlueTeam rebuild
        /// the typed fighters from it.
        /// </summary>
        public ChallengeDTO(long challengeId, long redId, IEnumerable<GymVsGymFighterSimpleDTO> redTeam, long blueId, IEnumerable<GymVsGymFighterSimpleDTO> blueTeam)
        {
            ChallengeId = challengeId;
            RedId = redId;
            RedTeam = redTeam.ToDictionaryList();
            BlueId = blueId;
            BlueTeam = blueTeam.ToDictionaryList();
        }

        [DataMember(Code = (byte)62, IsOptional = false)]
        public long BlueId { get; set; }

        /// <summary>
        /// Private setters stop callers from replacing a team list directly, so the constructor is
        /// the public way to fill these lists.
        /// </summary>
        [DataMember(Code = (byte)25, IsOptional = false)]
        public List<Dictionary<byte, object>> BlueTeam { get; private set; }

        [DataMember(Code = (byte)29, IsOptional = false)]
        public long ChallengeId { get; set; }

        [DataMember(Code = (byte)63, IsOptional = false)]
        public long RedId { get; set; }

        [DataMember(Code = (byte)26, IsOptional = false)]
        public List<Dictionary<byte, object>> RedTeam { get; private set; }
    }

    public static class ChallengeDTOExt
    {
        /// <summary>
        /// Each call rebuilds the typed fighters from the stored dictionaries, and red and blue go
        /// through the same conversion.
        /// </summary>
        public static IEnumerable<GymVsGymFighterSimpleDTO> GetBlueTeam(this ChallengeDTO dto)
        {
            return dto.BlueTeam.ToDTOEnumerable<GymVsGymFighterSimpleDTO>();
        }

        public static IEnumerable<GymVsGymFighterSimpleDTO> GetRedTeam(this ChallengeDTO dto)
        {
            return dto.RedTeam.ToDTOEnumerable<GymVsGymFighterSimpleDTO>();
        }
    }
}
