namespace Assets.Scripts.User
{
    /// <summary>
    /// The skills screen of a fighter's bundle.
    /// </summary>
    public class FighterSkills : SwipingMMAScreen
    {
        private FighterInfo fighter;
        private bool allowExternalActions;

        public void Init(FighterInfo _fighter, bool _allowExternalActions = true)
        {
            fighter = _fighter;
            allowExternalActions = _allowExternalActions;
            RefreshScreen();
        }
    }
}
