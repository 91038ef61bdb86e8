/// <summary>
/// A row of the fighter highscore list; restrictedWeight is on while the list is restricted to a weight class.
/// </summary>
public class HighscoreFighterFiller : HighscoreFiller
{
    public static bool restrictedWeight;
}
