/// <summary>
/// A tournament stage counted back from the final: TotalStages + 1 - stage (the final of any tournament is 1).
/// </summary>
public enum TournamentStages
{
    Final = 1,
    SemiFinal = 2,
    QuarterFinal = 3,
    R16 = 4,
    R32 = 5,
    R64 = 6,
    R128 = 7
}
