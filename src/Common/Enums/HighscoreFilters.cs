namespace Common.Enums
{
    // The highscore lists' filter choices (HighscoreScreen's filter dropdown keys).
    public enum Filters : byte
    {
        Top = 0,
        Local = 1,
        Friends = 2
    }

    // The highscore lists' region choices besides the regions of the grid: the player's own country, and none (global).
    public enum Regions : byte
    {
        National = 0,
        None = 0xff
    }
}
