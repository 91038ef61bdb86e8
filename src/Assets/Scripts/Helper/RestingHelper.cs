/*
 * Keeps the IsResting flags of the gym's fighters in step with the server: a reported list marks
 * each listed fighter as resting, a removal clears one fighter's flag, and both look the fighter
 * up in the gym's AllFighters.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;

namespace Assets.Scripts.Helper
{
    /// <summary>
    /// The client's resting fighters, as the server reported them: marks them resting in the gym.
    /// </summary>
    public class RestingHelper : Singleton<RestingHelper>
    {
        public void SetNewFighterDTO(IEnumerable<RestingFighterDTO> restingFighters)
        {
            // Flags are only set here, so fighters missing from the list keep the flag they had.
            foreach (RestingFighterDTO resting in restingFighters)
            {
                SetResting(resting.FighterId, true);
            }
        }

        public void RemoveFighter(long fighterId)
        {
            SetResting(fighterId, false);
        }

        private static void SetResting(long fighterId, bool resting)
        {
            Assets.Scripts.User.FighterInfo fighter;
            // An id not in AllFighters is skipped without error.
            if (Singleton<GymManager>.Instance.Gym.AllFighters.TryGetValue(fighterId, out fighter))
            {
                fighter.IsResting = resting;
            }
        }
    }
}
