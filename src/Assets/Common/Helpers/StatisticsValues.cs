/*
 * Holds a move's point, success and attempt counts and turns them into a success ratio. The
 * constructor sets points, successes, attempts and the base flag. SetSkillSuccess later overwrites
 * successes and attempts from a transfer object and sets the professional flag.
 */
using System;
using Common.Operations.DataTransferObjects;

namespace Assets.Common.Helpers
{
    public class StatisticsValues
    {
        public StatisticsValues(int points, int successes, int attempts, bool isBase)
        {
            Points = points;
            Successes = successes;
            Attempts = attempts;
            isBaseType = isBase;
        }

        public int Points { get; set; }
        public int Successes { get; set; }
        public int Attempts { get; set; }


        // Base = 0, Professional = 1
        public bool isBaseType { get; set; }
        /// <summary>
        /// Only SetSkillSuccess changes this, so an object built by the constructor alone reports
        /// false.
        /// </summary>
        public bool isProfessionalType { get; private set; }


        // Success percent (fight successes) / (fight attempts)
        public float GetSuccessesPercentage()
        {
            float result;

            // Zero attempts returns 0 here instead of letting the float division produce infinity
            // or NaN.
            if (Successes == 0 || Attempts == 0) { return 0.0f; }

            result = (float)Successes / (float)Attempts;

            // The ratio is rounded to four decimals, so 2 successes in 3 attempts gives 0.6667.
            return (float) Math.Round(result, 4);
        }

        

        public void SetSkillSuccess(FighterMoveStatisticDTO fighterStatisticDto)
        {
            Successes = fighterStatisticDto.Successes;
            // Attempts are derived rather than read, so 3 successes and 2 failures give 5
            // attempts.
            Attempts = fighterStatisticDto.Successes + fighterStatisticDto.Failures;
            isProfessionalType = fighterStatisticDto.Type == 1;
        }

        /// <summary>
        /// Only skill ID 18 counts as generic.
        /// </summary>
        public static bool IsGenericSkill(byte skillID)
        {
            return skillID == 18;
        }
    }
}
