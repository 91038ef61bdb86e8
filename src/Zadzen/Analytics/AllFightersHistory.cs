using System.Collections.Generic;
using System.Linq;

namespace Zadzen.Analytics
{
    /// <summary>
    /// The manager's fight schedule: the gym's own fighters, whose fights it lists.
    /// </summary>
    public class AllFightersHistory : MMAScreen
    {
        public List<long> Fighters { get; private set; }

        public override void Init()
        {
            Fighters = Singleton<GymManager>.Instance.Gym.OwnedFighters.Keys.ToList();
        }
    }
}
