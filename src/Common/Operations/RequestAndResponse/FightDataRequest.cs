/*
 * Asks by a single fight id, a long tagged with code 167; the parameterless constructor leaves it
 * at 0.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FightDataRequest : BaseRequest
    {
        public FightDataRequest()
        {
        }

        public FightDataRequest(long fightId)
        {
            FightId = fightId;
        }

        [DataMember(Code = 167)]
        public long FightId { get; private set; }
    }
}
