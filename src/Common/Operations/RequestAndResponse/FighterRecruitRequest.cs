/*
 * Names the fighter to recruit by its long id under code 142; nothing else is sent.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FighterRecruitRequest : BaseRequest
    {
        public FighterRecruitRequest()
        {
        }

        public FighterRecruitRequest(long fighterId)
        {
            FighterId = fighterId;
        }

        [DataMember(Code = 142)]
        public long FighterId { get; private set; }
    }
}
