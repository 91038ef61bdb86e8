/*
 * Reuses FinishTrainingRequest unchanged, so its only data is the inherited FighterId, set through
 * the base constructor.
 */
namespace Common.Operations.RequestAndResponse
{
    // The fighter, as in FinishTrainingRequest.
    public class CompleteTrainingRequest : FinishTrainingRequest
    {
        public CompleteTrainingRequest()
        {
        }

        public CompleteTrainingRequest(long fighterId) : base(fighterId)
        {
        }
    }
}
