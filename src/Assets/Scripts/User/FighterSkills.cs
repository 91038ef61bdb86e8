namespace Assets.Scripts.User
{
    /// <summary>
    /// The skills screen of a fighter's bundle.
    /// </summary>
    public class FighterSkills : SwipingMMAScreen
    {
        public void Init(FighterInfo _fighter, bool _allowExternalActions = true)
        {
            RefreshScreen();
        }
    }
}
