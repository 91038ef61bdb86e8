using UnityEngine;

namespace Assets.Scripts.User
{
    /// <summary>
    /// The first screen of a fighter's bundle (information, skills, tactics, history, talents): the fighter's card and level.
    /// </summary>
    public class FighterInformation : SwipingMMAScreen
    {
        [SerializeField]
        private FighterInfoTable infoTable;
        [SerializeField]
        private UILabel levelLabel;

        public void Init(FighterInfo _fighter, bool _playerOwned = true, bool _allowExternalActions = true)
        {
            infoTable.FillData(_fighter);
            levelLabel.text = _fighter.Level.ToString();
            RefreshScreen();
        }

        // The tutorial's opponent, from the tutorial's data.
        public void Init(FighterSimpleDataJson tutorialFighter, bool _playerOwned)
        {
            infoTable.FillData(tutorialFighter);
            RefreshScreen();
        }
    }
}
