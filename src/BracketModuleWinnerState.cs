/// <summary>Which fighter of a bracket module won, if any.</summary>
public enum BracketModuleWinnerState
{
    NOT_DECIDED,
    TOP_WINNER,
    BOT_WINNER
}
