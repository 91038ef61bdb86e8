/*
 * Possible results of a move attempt, with None as the zero default.
 */
namespace Common.Enums
{
    public enum MoveOutcomeEnum
    {
        None = 0,
        Try = 1,
        Miss = 2,
        Block = 3,
        Crit = 4,
        Success = 5,
        DazedEnemy = 6
    }
}
