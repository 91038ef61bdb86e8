/*
 * Answers three questions from the storage grids and the gym singleton: which training types one
 * trainer offers, which type IDs the hired trainers offer between them, and which available
 * trainers offer any of a given set of types. Trainers store type IDs as bytes. The gym-wide
 * methods hand them out as shorts, so GetTrainerIds casts them back to byte before comparing.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Storage;

namespace Assets.Scripts.Helper
{
    internal class TrainerHelper
    {
        /// <summary>
        /// A null trainer gives an empty list, never null.
        /// </summary>
        public static List<TrainingTypeData> GetTrainingTypes(TrainerGRSI selectedTrainer)
        {
            List<TrainingTypeData> trainingTypes = new List<TrainingTypeData>();
            if (selectedTrainer != null)
            {
                foreach (byte trainingTypeId in selectedTrainer.TrainingTypeIds)
                {
                    // IDs missing from the training-type grid are skipped rather than passed to
                    // Get.
                    if (Storage.GetGrid<TrainingTypeGSI>().ContainsInnerKey(trainingTypeId))
                    {
                        TrainingTypeGRSI trainingType = Storage.GetGrid<TrainingTypeGSI>().Get(trainingTypeId);
                        trainingTypes.Add(new TrainingTypeData(trainingTypeId, trainingType.Name, trainingType.DurationInMinutes));
                    }
                }
            }
            return trainingTypes;
        }

        public static HashSet<short> GetAllGymTrainingTypes()
        {
            // The set keeps a type offered by several hired trainers only once.
            HashSet<short> trainingTypes = new HashSet<short>();
            foreach (KeyValuePair<short, TrainerGRSI> trainer in GymManager.Instance.Gym.HiredTrainers)
            {
                foreach (byte trainingTypeId in trainer.Value.TrainingTypeIds)
                {
                    trainingTypes.Add((short)trainingTypeId);
                }
            }
            return trainingTypes;
        }

        public static IEnumerable<short> GetTrainerIds(IEnumerable<short> trainingTypes)
        {
            // The query is deferred, so AvailableTrainers and trainingTypes are read when the
            // caller enumerates the result, not when this method returns. A trainer is chosen if
            // it shares at least one type ID.
            return from t in GymManager.Instance.Gym.AvailableTrainers
                   where t.Value.TrainingTypeIds.Intersect(from tt in trainingTypes
                                                           select (byte)tt).Any<byte>()
                   select t.Key;
        }
    }
}
