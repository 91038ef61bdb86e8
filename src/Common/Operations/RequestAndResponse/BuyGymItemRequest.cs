/*
 * Request to buy one gym item, named by a short storage id under required code 68. The empty
 * constructor leaves the id at 0.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class BuyGymItemRequest : BaseRequest
    {
        

        public BuyGymItemRequest()
        {
        }

        public BuyGymItemRequest(short storageGymItemId)
        {
            StorageGymItemId = storageGymItemId;
        }


        [DataMember(Code = (byte)68, IsOptional = false)]
        public short StorageGymItemId
        {
            get;
            set;
        }
    }
}
