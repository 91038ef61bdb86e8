/*
 * Request to buy one bank item, identified by a byte storage id under required code 154. The empty
 * constructor leaves the id at 0.
 */
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class BuyBankItemRequest : BaseRequest
    {
        

        public BuyBankItemRequest()
        {
        }

        public BuyBankItemRequest(byte storageBankItemId)
        {
            StorageBankItemId = storageBankItemId;
        }


        [DataMember(Code = (byte)154, IsOptional = false)]
        public byte StorageBankItemId
        {
            get;
            set;
        }
    }
}
