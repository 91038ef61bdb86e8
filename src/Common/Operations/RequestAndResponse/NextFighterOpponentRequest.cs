/*
 * Adds nothing to GetFighterOpponentRequest; the constructor hands fight mode, fighter id and
 * weight mode to the base.
 */
namespace Common.Operations.RequestAndResponse
{
    public class NextFighterOpponentRequest : GetFighterOpponentRequest
    {
        public NextFighterOpponentRequest()
        {
        }

        public NextFighterOpponentRequest(byte fightMode, long fighterId, byte weightMode) : base(fightMode, fighterId, weightMode)
        {
        }
    }
}
