using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class CompleteRestingRequest : BaseRequest
    {
        public CompleteRestingRequest()
        {
        }

        public CompleteRestingRequest(long fighterId)
        {
            FighterId = fighterId;
        }

        [DataMember(Code = (byte)142, IsOptional = false)]
        public long FighterId { get; set; }
    }
}
