using System.Collections.Generic;

namespace Assets.Scripts.User
{
    // A fighter's tactics page: the tactics (discipline id -> value) the fighter goes into the fight with.
    public class FighterTactics : SwipingMMAScreen
    {
        private Dictionary<byte, object> tactics = new Dictionary<byte, object>();

        public void Init(FighterInfo fighter)
        {
            tactics = fighter.fighterAdditionalDTO != null && fighter.fighterAdditionalDTO.Tactics != null
                ? new Dictionary<byte, object>(fighter.fighterAdditionalDTO.Tactics) : new Dictionary<byte, object>();
        }

        public Dictionary<byte, object> GetTactics()
        {
            return new Dictionary<byte, object>(tactics);
        }
    }
}
