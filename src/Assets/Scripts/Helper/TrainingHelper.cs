using System.Collections.Generic;
using Common.Operations.DataTransferObjects;

namespace Assets.Scripts.Helper
{
    /// <summary>
    /// The client's running trainings, one per fighter, as the server reported them.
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
            Trainings[trainingDTO.FighterId] = new TimingModel { trainingDto = trainingDTO };
        }
    }
}
