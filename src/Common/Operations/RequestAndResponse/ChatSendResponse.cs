/*
 * Reply to sending a chat message, with no members beyond BaseResponse.
 */
using Zadzen.Operations.RequestAndResponse;
using Common.Operations.DataTransferObjects;

namespace Common.Operations.RequestAndResponse
{
    public class ChatSendResponse : BaseResponse
    {
        public ChatSendResponse()
        {}
    }
}
