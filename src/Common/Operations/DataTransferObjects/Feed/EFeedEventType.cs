/*
 * Feed event kinds; Invalid is -1, and the rest count up from TournamentNextMatchup at 1, so
 * StartFight is 4.
 */
namespace Common.Operations.DataTransferObjects.Feed
{
    #region Enums

    public enum EFeedEventType : int
    {
        Invalid = -1,

        TournamentNextMatchup = 1,
        TournamentAdvancingBracket,
        TournamentResult,
        StartFight
    }

    #endregion
}
