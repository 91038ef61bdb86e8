/*
 * Parameterless request for the user's trainings.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class TrainingsRequest : BaseRequest
    {
        public TrainingsRequest()
        {
        }
    }
}
