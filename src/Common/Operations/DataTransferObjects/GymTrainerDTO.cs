/*
 * Holds a single storage trainer id, which is set only through the constructor and is otherwise
 * left at 0.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class GymTrainerDTO : BaseDTO
    {
        public GymTrainerDTO()
        {
        }

        public GymTrainerDTO(short storageTrainerId)
        {
            StorageTrainerId = storageTrainerId;
        }

        [DataMember(Code = (byte)36)]
        public short StorageTrainerId { get; private set; }
    }
}
