/*
 * Request for chat history; it carries no parameters of its own.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class ChatHistoryRequest : BaseRequest
    {
        public ChatHistoryRequest()
        {
        }
    }
}
