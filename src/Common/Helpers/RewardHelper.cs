/*
 * Maps a reward type to its maximum progress: 8 for weekly gym attendance, 255 for a clan chest,
 * and 1 for every other type.
 */
using Common.Enums;

namespace Common.Helpers
{
    public static class RewardHelper
    {
        public static byte GetMaximumProgressForType(RewardType rewardType)
        {
            switch (rewardType)
            {
                case RewardType.GymWeeklyAttendance:
                    return 8;
                case RewardType.ClanChest:
                    return 255;
                default:
                    return 1;

            }
        }
    }
}
