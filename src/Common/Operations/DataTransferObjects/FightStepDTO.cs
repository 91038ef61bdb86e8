using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    // One step (move) of a fight round.
    public class FightStepDTO : BaseDTO
    {
        public FightStepDTO() { }

        public FightStepDTO(byte storageMoveId, byte moveOutcomeTypeId, int? damage)
        {
            StorageMoveId = storageMoveId;
            MoveOutcomeTypeId = moveOutcomeTypeId;
            Damage = damage;
        }

        [DataMember(Code = (byte)51, IsOptional = false)]
        public byte StorageMoveId { get; private set; }

        [DataMember(Code = (byte)50, IsOptional = false)]
        public byte MoveOutcomeTypeId { get; private set; }

        [DataMember(Code = (byte)49, IsOptional = true)]
        public int? Damage { get; private set; }
    }
}
