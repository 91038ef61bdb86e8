using System.Collections.Generic;
using Common.Operations.DataTransferObjects;

namespace Assets.Scripts.Helper
{
    /// <summary>
    /// The client's resting fighters, as the server reported them; marks them resting in the gym.
    /// </summary>
    public class RestingHelper : Singleton<RestingHelper>
    {
        public Dictionary<long, RestingFighterDTO> RestingFighters = new Dictionary<long, RestingFighterDTO>();

        public void SetNewFighterDTO(IEnumerable<RestingFighterDTO> restingFighters)
        {
            RestingFighters.Clear();
            foreach (RestingFighterDTO resting in restingFighters)
            {
                RestingFighters[resting.FighterId] = resting;
                Assets.Scripts.User.FighterInfo fighter;
                if (Singleton<GymManager>.Instance.Gym.AllFighters.TryGetValue(resting.FighterId, out fighter))
                {
                    fighter.IsResting = true;
                }
            }
        }

        public void RemoveFighter(long fighterId)
        {
            RestingFighters.Remove(fighterId);
            Assets.Scripts.User.FighterInfo fighter;
            if (Singleton<GymManager>.Instance.Gym.AllFighters.TryGetValue(fighterId, out fighter))
            {
                fighter.IsResting = false;
            }
        }
    }
}
