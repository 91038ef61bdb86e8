/*
 * A request with no fields of its own beyond BaseRequest.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GymVsGymChallengeRequest : BaseRequest
    {
        public GymVsGymChallengeRequest()
        {
        }
    }
}
