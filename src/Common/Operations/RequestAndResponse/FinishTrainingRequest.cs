/*
 * Base for CompleteRestingRequest and CompleteTrainingRequest: one fighter id under code 142,
 * marked not optional.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FinishTrainingRequest : BaseRequest
    {
        public FinishTrainingRequest()
        {
        }

        public FinishTrainingRequest(long fighterId)
        {
            FighterId = fighterId;
        }

        /// <summary>
        /// The setter is public, unlike the private setters elsewhere here, so FighterId can be
        /// reassigned after construction.
        /// </summary>
        [DataMember(Code = (byte)142, IsOptional = false)]
        public long FighterId { get; set; }
    }
}
