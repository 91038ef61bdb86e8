/*
 * Returns gym types as a byte array under code 85, the code used for single gym type ids in
 * GymInfoResponse and GetUserGymInfoResponse.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GetGymsResponse : BaseResponse
    {
        public GetGymsResponse()
        {
        }

        public GetGymsResponse(byte[] gymTypes)
        {
            GymTypes = gymTypes;
        }

        [DataMember(Code = 85)]
        public byte[] GymTypes { get; private set; }
    }
}
