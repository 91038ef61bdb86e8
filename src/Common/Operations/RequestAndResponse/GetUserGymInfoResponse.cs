/*
 * Returns a nullable gym type id under optional code 85; the parameterless constructor and a null
 * argument both leave it null.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GetUserGymInfoResponse : BaseResponse
    {
        public GetUserGymInfoResponse()
        {
        }

        public GetUserGymInfoResponse(byte? storageGymTypeId)
        {
            StorageGymTypeId = storageGymTypeId;
        }

        [DataMember(Code = 85, IsOptional = true)]
        public byte? StorageGymTypeId { get; private set; }
    }
}
