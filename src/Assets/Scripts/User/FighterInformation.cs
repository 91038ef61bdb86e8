namespace Assets.Scripts.User
{
    /// <summary>
    /// The first screen of a fighter's bundle (information, skills, tactics, history, talents).
    /// </summary>
    public class FighterInformation : SwipingMMAScreen
    {
        public void Init(FighterInfo _fighter, bool _playerOwned = true, bool _allowExternalActions = true)
        {
            RefreshScreen();
        }

        // The tutorial's opponent, from the tutorial's data.
        public void Init(FighterSimpleDataJson tutorialFighter, bool _playerOwned)
        {
            RefreshScreen();
        }
    }
}
