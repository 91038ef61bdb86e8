/*
 * Declares no properties; no filters are sent with it.
 */
using Zadzen.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GetHighscoreRanksRequest : BaseRequest
    {
        public GetHighscoreRanksRequest()
        {
        }
    }
}
