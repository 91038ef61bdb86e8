/*
 * Returns a raw byte array under code 175, marked optional; the constructor keeps the caller's
 * array, not a copy.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GetClientDataResponse : BaseResponse
    {
        public GetClientDataResponse()
        {
        }

        public GetClientDataResponse(byte[] clientData)
        {
            ClientData = clientData;
        }

        [DataMember(Code = 175, IsOptional = true)]
        public byte[] ClientData { get; private set; }
    }
}
