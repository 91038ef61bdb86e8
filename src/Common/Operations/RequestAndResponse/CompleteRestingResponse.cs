using Common.Operations.DataTransferObjects;

namespace Common.Operations.RequestAndResponse
{
    // What the server changed, as in FinishTrainingResponse: the fee taken, the fighter's skills, the training removed.
    public class CompleteRestingResponse : FinishTrainingResponse
    {
        public CompleteRestingResponse()
        {
        }

        public CompleteRestingResponse(ChangePropertiesDTO changes) : base(changes)
        {
        }
    }
}
