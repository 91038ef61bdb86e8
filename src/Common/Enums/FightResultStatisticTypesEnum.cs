/*
 * Statistic categories for fight outcomes: the finish methods take 1 to 5, then Win is 6 and Lose
 * is 7.
 */
namespace Common.Enums
{
    public enum FightResultStatisticTypesEnum
    {
        Submission = 1,
        KO = 2,
        TKO = 3,
        Points = 4,
        Draw = 5,
        Win = 6,
        Lose = 7
    }
}
