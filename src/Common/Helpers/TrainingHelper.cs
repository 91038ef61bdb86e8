/*
 * Works out what a training session gives and how long it lasts. GetTrainingSkillIncreases walks
 * the trainer's target values and keeps only skills the training type trains and the fighter
 * already has. It raises each skill toward its target by at most the trainer's TrainingPoints,
 * while fight skills share a pool capped by maximum_total_skills. The timing methods add the
 * trainer's duration to the training time, apply the item reduction percent and compare the result
 * in seconds with CustomDate.Now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Enums;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Zadzen.Common;
using Zadzen.Storage;

namespace Common.Helpers
{
    public static class TrainingHelper
    {
        public static bool WillGainSomething(Dictionary<byte, int> fighterSkills,
            TrainerGRSI trainerGRSI, TrainingTypeGRSI trainingTypeGRSI)
        {
            // An entry can be zero, for example when TrainingPoints is 0, so this checks the
            // values rather than whether any entry exists.
            var skills = GetTrainingSkillIncreases(fighterSkills, trainerGRSI, trainingTypeGRSI);

            foreach (var skill in skills)
            {
                if (skill.Value > 0) return true;
            }

            return false;
        }

        public static IDictionary<byte, int> GetTrainingSkillIncreases(Dictionary<byte, int> fighterSkills,
            TrainerGRSI trainerGRSI, TrainingTypeGRSI trainingTypeGRSI) {
            var fightSkills = Storage.GetGrid<SkillGSI>().FightSkills().ToList();
           

            // Only fight skills count toward the pool; other skills neither use nor are limited by
            // it.
            int spentPoints = 0;
            foreach (var skill in fighterSkills) {
                if (fightSkills.Contains(skill.Key))
                {
                    spentPoints += skill.Value;
                }
            }
            
            var skillGainLimit = (int) ConfigHelper.Get(ConfigTypes.maximum_total_skills);


            var trainSkills = new Dictionary<byte, int>();
            
            // Skills are taken in TrainingSkillIdPoint order, so when the pool is nearly spent,
            // earlier fight skills get the remaining points.
            foreach (var skill in trainerGRSI.TrainingSkillIdPoint) {
                if (!trainingTypeGRSI.TrainingSkills.Contains(skill.Key)) continue;

                var isAssignable = fightSkills.Contains(skill.Key);
                if (isAssignable && spentPoints >= skillGainLimit) continue;

                int value;
                // A skill the fighter does not have is skipped, not added.
                if (!fighterSkills.TryGetValue(skill.Key, out value)) continue;
                
                if (skill.Value <= value) continue;

                // With target 20, current 14 and TrainingPoints 4, the increase is 4. If the limit
                // is 100 and 98 are spent, it drops to 2, the pool reaches 100, and later fight
                // skills are skipped.
                var increase = Math.Min(trainerGRSI.TrainingPoints, skill.Value - value);
                if (isAssignable) increase = Math.Min(increase, skillGainLimit - spentPoints);
                trainSkills.Add(skill.Key, increase);

                if (isAssignable) spentPoints += increase;


            }
            
           
            return trainSkills;
        }
        
        public static ItemIdCount GetTrainingSpendItem(TrainingTypeGSI trainingTypeGSI, int trainingTimeLeftInSeconds)
        {
            // The item comes from the training type. The count comes from the TrainingCompleteDGSI
            // fee for the remaining seconds.
            return new ItemIdCount(
                trainingTypeGSI.CompleteTrainingBaseItemId,
                Storage.GetGrid<TrainingCompleteDGSI>().GetFee(trainingTimeLeftInSeconds)
                );
        }

        public static bool IsTrainingFinished(int trainingStarted, short trainingTimeInMinutes, byte itemReducePercent, short trainerDurationInMinutes)
        {
            return CustomDate.Now >= TrainingFinishAt(trainingStarted, trainingTimeInMinutes, itemReducePercent, trainerDurationInMinutes);

        }

        /// <summary>
        /// trainingStarted is in the same seconds scale as CustomDate.Now, and the duration is
        /// added in seconds.
        /// </summary>
        public static int TrainingFinishAt(int trainingStarted, short trainingTimeInMinutes, byte itemReducePercent, short trainerDurationInMinutes)
        {
            return trainingStarted + TrainingTimeInSeconds(trainingTimeInMinutes, itemReducePercent, trainerDurationInMinutes);
        }

        public static float TrainingTimeInMinutes(short trainingTimeInMinutes, byte itemReducePercent, short trainerDurationInMinutes)
        {
            // The minutes are multiplied as integers before the float division: 60 + 30 minutes at
            // 20% reduction gives 72, and 100% gives 0.
            return ((trainingTimeInMinutes + trainerDurationInMinutes) * (100-itemReducePercent)) / 100.0f;
        }
        
        public static int TrainingTimeInSeconds(short trainingTimeInMinutes, byte itemReducePercent, short trainerDurationInMinutes)
        {
            // Seconds are truncated, so 1.01 minutes gives 60.6, which becomes 60.
            return (int) (TrainingTimeInMinutes(trainingTimeInMinutes, itemReducePercent, trainerDurationInMinutes) * 60);
        }

    }

}
