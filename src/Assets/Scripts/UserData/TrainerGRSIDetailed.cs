using System;
using Common.Models.StorageModels.GridStorageItems;

namespace Assets.Scripts.UserData
{
    /// <summary>
    /// A trainer the gym has hired: the storage row and whether the trainer is busy training.
    /// </summary>
    public class TrainerGRSIDetailed
    {
        public TrainerGRSIDetailed(TrainerGRSI trainerGRSI)
        {
            this.trainerGRSI = trainerGRSI;
        }

        public event Action ActivityChanged;

        public TrainerGRSI trainerGRSI { get; private set; }

        public bool IsTraining { get; private set; }

        public void StartTraining()
        {
            IsTraining = true;
            if (ActivityChanged != null) ActivityChanged();
        }

        public void StopTraining()
        {
            IsTraining = false;
            if (ActivityChanged != null) ActivityChanged();
        }
    }
}
