namespace Zadzen.Analytics
{
    /// <summary>
    /// The manager's fight schedule: the gym's own fighters' fights.
    /// </summary>
    public class AllFightersHistory : MMAScreen
    {
    }
}
