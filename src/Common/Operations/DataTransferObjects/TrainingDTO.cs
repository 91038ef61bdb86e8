/*
 * One training assignment, made of a fighter, a training, a gym item and a trainer, plus an int
 * creation value, each under an explicit byte-cast DataMember code. Equals compares only the
 * assignment fields.
 */
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.DataTransferObjects
{
    public class TrainingDTO : BaseDTO
    {
        public TrainingDTO()
        {
        }

        public TrainingDTO(long fighterId, byte storageTrainingId, long gymItemId, short storageTrainerId, int created)
        {
            FighterId = fighterId;
            StorageTrainingId = storageTrainingId;
            GymItemId = gymItemId;
            StorageTrainerId = storageTrainerId;
            Created = created;
        }


        [DataMember(Code = (byte)35)]
        public int Created
        {
            get;
            set;
        }

        [DataMember(Code = (byte)167)]
        public long FighterId
        {
            get;
            set;
        }

        [DataMember(Code = (byte)154)]
        public long GymItemId
        {
            get;
            set;
        }

        [DataMember(Code = (byte)36)]
        public short StorageTrainerId
        {
            get;
            set;
        }

        [DataMember(Code = (byte)75)]
        public byte StorageTrainingId
        {
            get;
            set;
        }

        /// <summary>
        /// Compares fighter, training, trainer and gym item but leaves Created out, so two
        /// assignments made with different Created values still count as equal. A null argument
        /// returns false. This is an overload taking TrainingDTO, so calls typed as object go to
        /// object.Equals instead.
        /// </summary>
        public bool Equals(TrainingDTO other)
        {
            if (other == null)
            {
                return false;
            }

            return FighterId == other.FighterId && StorageTrainingId == other.StorageTrainingId &&
                   StorageTrainerId == other.StorageTrainerId && GymItemId == other.GymItemId;
        }
    }
}
