/// <summary>Which trails of a bracket module light up: from a fighter through to the next stage, or stopping.</summary>
public enum BracketTrailSetup
{
    DISABLE,
    STARTING_AT,
    TOP_THROUGH,
    BOT_THROUGH,
    TOP_CURVE,
    BOT_CURVE,
    TOP_STOP,
    BOT_STOP
}
