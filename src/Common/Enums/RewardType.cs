/*
 * Byte-backed reward kinds: GymWeeklyAttendance is 0 and ClanChest is 1.
 */
namespace Common.Enums
{
    public enum RewardType : byte
    {
        GymWeeklyAttendance,
        ClanChest
    }
}
