/*
 * Names the fighter whose additional data is wanted, as a long id under code 142, the code all
 * FighterId fields here use.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FighterAdditionalRequest : BaseRequest
    {
        public FighterAdditionalRequest()
        {
        }

        public FighterAdditionalRequest(long fighterId)
        {
            FighterId = fighterId;
        }

        [DataMember(Code = 142)]
        public long FighterId { get; private set; }
    }
}
