/*
 * Declares no properties; unlike GymInfoRequest it sends no user id.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GetUserGymInfoRequest : BaseRequest
    {
        public GetUserGymInfoRequest()
        {
        }
    }
}
