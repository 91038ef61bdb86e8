namespace Assets.Scripts.User
{
    /// <summary>Where a fighter stands in its tournament, as its tournament row shows it.</summary>
    public enum FighterTournamentStatus
    {
        NONE,
        WAITING,
        COMPETING,
        LIVE,
        ELIMINATED,
        WINNER
    }
}
