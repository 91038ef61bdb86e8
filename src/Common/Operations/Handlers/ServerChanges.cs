/*
 * Applies a server answer's change set to local state. It converts the dictionary to a
 * ChangePropertiesDTO, updates the user's countable items and the gym's fighters, skills and
 * items, removes deleted items, and ends the trainings the server removed. Each section runs only
 * when its list is present, in a fixed order. Ending a training also clears the fighter's training
 * flag and stops the trainer and gym item that the training used.
 */
using System.Collections.Generic;
using Assets.Scripts.User;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.Types;
using TimingModel = Assets.Scripts.Helper.TrainingHelper.TimingModel;

namespace Common.Operations.Handlers
{
    /// <summary>
    /// What the server changed with an answer (ChangePropertiesDTO's parameters): the user's countable items, the gym's
    /// fighters, their skills and the gym items, the trainings that ended. Applied before the answer's caller sees it.
    /// </summary>
    public static class ServerChanges
    {
        /// <summary>
        /// The gym is resolved through the GymManager singleton on every access, so each use sees
        /// the gym that is current at that moment.
        /// </summary>
        private static Gym Gym
        {
            get { return Singleton<GymManager>.Instance.Gym; }
        }

        public static void Apply(Dictionary<byte, object> changeProperties)
        {
            ChangePropertiesDTO changes = changeProperties.ToDTO<ChangePropertiesDTO>();
            if (changes.ChangedCountableItems != null)
            {
                AccountState.User.SetCountableItems(changes.GetChangedCountableItems());
            }
            if (changes.ChangedFighters != null)
            {
                foreach (FighterSimpleDTO fighter in changes.GetChangedFighters())
                {
                    Gym.UpdateOrAddFighter(fighter, true);
                }
            }
            if (changes.ChangedFighterSkills != null)
            {
                foreach (FighterSkillFullDTO skill in changes.GetChangedFighterSkills())
                {
                    FighterInfo fighter;
                    // A skill for a fighter missing from AllFighters is not set locally, but
                    // Gym.ChangedSkills still receives it.
                    if (Gym.AllFighters.TryGetValue(skill.FighterId, out fighter))
                    {
                        fighter.SetSkill(skill.SkillId, skill.SkillPoints);
                    }
                    Gym.ChangedSkills(skill);
                }
            }
            if (changes.ChangedGymItems != null)
            {
                foreach (GymItemDTO item in changes.GetChangedGymItems())
                {
                    Gym.UpdateOrAddItem(item);
                }
            }
            // Item deletions run before trainings end, so a training whose gym item was deleted in
            // the same change finds no item to stop.
            if (changes.DeletedGymItemIds != null)
            {
                foreach (long itemId in changes.DeletedGymItemIds)
                {
                    Gym.Items.Remove(itemId);
                }
            }
            if (changes.DeletedTrainingFighterIds != null)
            {
                foreach (long fighterId in changes.DeletedTrainingFighterIds)
                {
                    EndTraining(fighterId);
                }
            }
        }

        private static void EndTraining(long fighterId)
        {
            // The training is fetched before RemoveTraining, so its trainer and item ids are still
            // at hand afterwards.
            TimingModel training = Assets.Scripts.Helper.TrainingHelper.Instance.GetTraining(TrainingComponent.FIGHTER, fighterId);
            Assets.Scripts.Helper.TrainingHelper.Instance.RemoveTraining(fighterId);
            if (Gym.AllFighters.ContainsKey(fighterId))
            {
                Gym.AllFighters[fighterId].IsTraining = false;
            }
            // Without a training DTO, only the fighter's flag is cleared and the trainer and item
            // are left alone.
            if (training.trainingDto == null)
            {
                return;
            }
            if (Gym.HiredTrainersDetailed.ContainsKey(training.trainingDto.StorageTrainerId))
            {
                Gym.HiredTrainersDetailed[training.trainingDto.StorageTrainerId].StopTraining();
            }
            if (Gym.Items.ContainsKey(training.trainingDto.GymItemId))
            {
                Gym.Items[training.trainingDto.GymItemId].StopTraining();
            }
        }
    }
}
