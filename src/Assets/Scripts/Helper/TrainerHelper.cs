using System.Collections.Generic;
using System.Linq;
using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Storage;

namespace Assets.Scripts.Helper
{
    internal class TrainerHelper
    {
        public static List<TrainingTypeData> GetTrainingTypes(TrainerGRSI selectedTrainer)
        {
            List<TrainingTypeData> list = new List<TrainingTypeData>();
            if (selectedTrainer != null)
            {
                foreach (byte b in selectedTrainer.TrainingTypeIds)
                {
                    if (Storage.GetGrid<TrainingTypeGSI>().ContainsInnerKey(b))
                    {
                        TrainingTypeGRSI grid = Storage.GetGrid<TrainingTypeGSI>().Get(b);
                        list.Add(new TrainingTypeData(b, grid.Name, grid.DurationInMinutes));
                    }
                }
            }
            return list;
        }

        public static HashSet<short> GetAllGymTrainingTypes()
        {
            HashSet<short> hashSet = new HashSet<short>();
            foreach (KeyValuePair<short, TrainerGRSI> keyValuePair in GymManager.Instance.Gym.HiredTrainers)
            {
                foreach (byte b in keyValuePair.Value.TrainingTypeIds)
                {
                    hashSet.Add((short)b);
                }
            }
            return hashSet;
        }

        public static IEnumerable<short> GetTrainerIds(IEnumerable<short> trainingTypes)
        {
            return from t in GymManager.Instance.Gym.AvailableTrainers
                   where t.Value.TrainingTypeIds.Intersect(from tt in trainingTypes
                                                           select (byte)tt).Any<byte>()
                   select t.Key;
        }
    }
}
