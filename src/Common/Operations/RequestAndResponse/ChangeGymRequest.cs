/*
 * Request to switch to another gym type, given as a byte id under required code 85, matching
 * BuyGymRequest. The empty constructor leaves the id at 0.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeGymRequest : BaseRequest
    {
        

        public ChangeGymRequest()
        {
        }

        public ChangeGymRequest(byte storageGymTypeId)
        {
            StorageGymTypeId = storageGymTypeId;
        }


        [DataMember(Code = (byte)85, IsOptional = false)]
        public byte StorageGymTypeId
        {
            get;
            set;
        }
    }
}
