using System.Collections.Generic;
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class TrainerGRSI : GridRowStorageItem
    {
        // Skill id -> the skill value the trainer trains up to.
        [Data(Index = 0, Desc = "TrainingSkillIdPoint")]
        public Dictionary<byte, int> TrainingSkillIdPoint { get { return Get<Dictionary<byte, int>>(0); } }

        [Data(Index = 1, Desc = "TrainingPoints")]
        public int TrainingPoints { get { return Get<int>(1); } }
    }

    public class TrainerGSI : ByteStaticGSI<TrainerGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Trainers; }
        }
    }
}
