/*
 * Describes one step of a fight round as a move id, its outcome, optional damage and a list of
 * fighter stats, kept as byte-keyed dictionaries. The constructor converts FightStepStatsDTO
 * objects into those dictionaries, and GetStats converts them back.
 */
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    // One step (move) of a fight round.
    public class FightStepDTO : BaseDTO
    {
        public FightStepDTO() { }

        public FightStepDTO(byte storageMoveId, byte moveOutcomeTypeId, int? damage, IEnumerable<FightStepStatsDTO> stats = null)
        {
            StorageMoveId = storageMoveId;
            MoveOutcomeTypeId = moveOutcomeTypeId;
            Damage = damage;
            // A null stats argument gives an empty list, so Stats built by this constructor is
            // never null.
            Stats = stats == null ? new List<Dictionary<byte, object>>() : stats.ToDictionaryList();
        }

        [DataMember(Code = (byte)51, IsOptional = false)]
        public byte StorageMoveId { get; private set; }

        [DataMember(Code = (byte)50, IsOptional = false)]
        public byte MoveOutcomeTypeId { get; private set; }

        [DataMember(Code = (byte)49, IsOptional = true)]
        public int? Damage { get; private set; }

        [DataMember(Code = (byte)46, IsOptional = false)]
        public List<Dictionary<byte, object>> Stats { get; private set; }
    }

    public static class FightStepDTOExt
    {
        public static IEnumerable<FightStepStatsDTO> GetStats(this FightStepDTO fightStepDTO)
        {
            return fightStepDTO.Stats.ToDTOEnumerable<FightStepStatsDTO>();
        }
    }
}
