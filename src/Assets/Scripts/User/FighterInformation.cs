namespace Assets.Scripts.User
{
    /// <summary>
    /// The first screen of a fighter's bundle (information, skills, tactics, history, talents): the fighter it shows,
    /// whether the player owns it and may act on it from here.
    /// </summary>
    public class FighterInformation : SwipingMMAScreen
    {
        private FighterInfo fighter;
        private bool playerOwned;
        private bool allowExternalActions;

        public void Init(FighterInfo _fighter, bool _playerOwned = true, bool _allowExternalActions = true)
        {
            fighter = _fighter;
            playerOwned = _playerOwned;
            allowExternalActions = _allowExternalActions;
            RefreshScreen();
        }

        // The tutorial's opponent, from the tutorial's data.
        public void Init(FighterSimpleDataJson tutorialFighter, bool _playerOwned)
        {
            Init(new FighterInfo(new global::Common.Operations.DataTransferObjects.FighterSimpleDTO(tutorialFighter.ID, false)), _playerOwned, false);
        }
    }
}
