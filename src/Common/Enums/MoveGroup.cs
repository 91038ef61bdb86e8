/*
 * Byte-backed groups of fight moves numbered 1 to 12, covering strikes, grappling and defenses,
 * with Generic last; 0 names no group.
 */
namespace Common.Enums
{
    public enum MoveGroup : byte
    {
        Punches = 1,
        Kick = 2,
        Knees = 3,
        Takedown = 4,
        Submission = 5,
        Clinchwork = 6,
        AdvancedKicks = 7,
        Elbows = 8,
        GroundGrappling = 9,
        SubmissionDefenseAndEscape = 10,
        TakedownDefense = 11,
        Generic = 12
    }
}
