/*
 * Tracks the server's running trainings by fighter id and works out the time each has left.
 * Lookups find a training by its fighter, trainer or gym item. TimeLeft subtracts CustomDate.Now
 * from FinishAt, which combines the creation time, the training type's length, the item's
 * reduction and the trainer's added minutes from the storage grids.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Common.Operations.Handlers;
using Zadzen.Common;
using Zadzen.Storage;

namespace Assets.Scripts.Helper
{
    /// <summary>
    /// The client's running trainings, one per fighter, as the server reported them, and the time each has left.
    /// </summary>
    public class TrainingHelper : Singleton<TrainingHelper>
    {
        public struct TimingModel
        {
            public TrainingDTO trainingDto;
        }

        public Dictionary<long, TimingModel> Trainings = new Dictionary<long, TimingModel>();

        public void AddOrUpdateTraining(TrainingDTO trainingDTO)
        {
            // The dictionary is keyed by fighter id, so each fighter holds at most one training,
            // and a second report for the same fighter replaces the first.
            Trainings[trainingDTO.FighterId] = new TimingModel { trainingDto = trainingDTO };
        }

        public void RemoveTraining(long fighterId)
        {
            Trainings.Remove(fighterId);
        }

        /// <summary>The training that uses the fighter, trainer or item (default when none does).</summary>
        public TimingModel GetTraining(TrainingComponent component, long id)
        {
            // FirstOrDefault scans every training, and with no match it gives a default
            // TimingModel whose trainingDto is null, which TimeLeft turns into 0. Any component
            // other than FIGHTER or TRAINER is matched on GymItemId.
            return Trainings.Values.FirstOrDefault(t =>
                component == TrainingComponent.FIGHTER ? t.trainingDto.FighterId == id :
                component == TrainingComponent.TRAINER ? t.trainingDto.StorageTrainerId == id :
                t.trainingDto.GymItemId == id);
        }

        // Seconds left until the training ends (0 or less: finished, or no training).
        public int GetTimeToFinish(long fighterId)
        {
            return TimeLeft(GetTraining(TrainingComponent.FIGHTER, fighterId));
        }

        public int GetTimeToTrainerFinish(short trainerId)
        {
            return TimeLeft(GetTraining(TrainingComponent.TRAINER, trainerId));
        }

        public int GetTimeToItemFinish(long itemId)
        {
            return TimeLeft(GetTraining(TrainingComponent.ITEM, itemId));
        }

        private static int TimeLeft(TimingModel training)
        {
            if (training.trainingDto == null)
            {
                return 0;
            }
            // For example, a finish at 5000 with Now at 4800 gives 200, and once the finish has
            // passed the result is negative.
            return FinishAt(training.trainingDto) - CustomDate.Now;
        }

        public static int FinishAt(TrainingDTO training)
        {
            // When GetBoughtItem gives null, the reduction passed on is 0.
            GymBoughtItem item = Singleton<GymManager>.Instance.Gym.GetBoughtItem(training.GymItemId);
            return global::Common.Helpers.TrainingHelper.TrainingFinishAt(training.Created,
                Storage.GetGrid<TrainingTypeGSI>().Get(training.StorageTrainingId).DurationInMinutes,
                item == null ? (byte)0 : Storage.GetGrid<ItemGSI>().Get(item.ID).TrainingTimeReduce,
                Storage.GetGrid<TrainerGSI>().Get(training.StorageTrainerId).AddDurationInMinutes);
        }
    }
}
