/*
 * Sends one chat message as a raw byte array under required code 245; the constructor stores the
 * array reference as given rather than a copy.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class ChatSendRequest : BaseRequest
    {
        public ChatSendRequest()
        {}

        public ChatSendRequest(byte[] messageBytes)
        {
            MessageBytes = messageBytes;
        }

        [DataMember(Code = (byte)245, IsOptional = false)]
        public byte[] MessageBytes { get; private set; }
    }
}
