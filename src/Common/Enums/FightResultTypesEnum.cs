/*
 * Ways a fight can end, numbered 1 to 8; values 1 to 5 match those in
 * FightResultStatisticTypesEnum.
 */
namespace Common.Enums
{
    public enum FightResultTypesEnum
    {
        Submission = 1,
        KO = 2,
        TKO = 3,
        Points = 4,
        Draw = 5,
        Disqualification = 6,
        Forfiet = 7,
        NoContest = 8
    }
}
