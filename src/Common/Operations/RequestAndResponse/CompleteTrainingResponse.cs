using Common.Operations.DataTransferObjects;

namespace Common.Operations.RequestAndResponse
{
    // What the server changed, as in FinishTrainingResponse: the fee taken, the fighter's skills, the training removed.
    public class CompleteTrainingResponse : FinishTrainingResponse
    {
        public CompleteTrainingResponse()
        {
        }

        public CompleteTrainingResponse(ChangePropertiesDTO changes) : base(changes)
        {
        }
    }
}
