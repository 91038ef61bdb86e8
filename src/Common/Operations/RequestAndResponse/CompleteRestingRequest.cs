/*
 * Adds no fields; the fighter id travels in the inherited FighterId under code 142, passed up by
 * the constructor.
 */
namespace Common.Operations.RequestAndResponse
{
    // The fighter, as in FinishTrainingRequest.
    public class CompleteRestingRequest : FinishTrainingRequest
    {
        public CompleteRestingRequest()
        {
        }

        public CompleteRestingRequest(long fighterId) : base(fighterId)
        {
        }
    }
}
