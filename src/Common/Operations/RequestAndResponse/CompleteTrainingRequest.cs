using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class CompleteTrainingRequest : BaseRequest
    {
        public CompleteTrainingRequest()
        {
        }

        public CompleteTrainingRequest(long fighterId)
        {
            FighterId = fighterId;
        }

        [DataMember(Code = (byte)142, IsOptional = false)]
        public long FighterId { get; set; }
    }
}
