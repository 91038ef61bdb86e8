/*
 * Sends gym items converted from PutGymItemDTO objects into dictionaries under code 80, the code
 * GymInfoResponse and LoginBatchResponse use for their gym items.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class PutGymItemRequest : BaseRequest
    {
        public PutGymItemRequest()
        {
        }

        public PutGymItemRequest(List<PutGymItemDTO> gymItems)
        {
            GymItems = gymItems.ToDictionaryList();
        }

        [DataMember(Code = 80)]
        public List<Dictionary<byte, object>> GymItems { get; private set; }
    }
}
