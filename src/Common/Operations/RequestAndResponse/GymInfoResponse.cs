/*
 * Returns a gym type id and the gym's items; here the type id is a plain byte, not
 * GetUserGymInfoResponse's nullable one, and the items are converted from GymItemDTO objects into
 * dictionaries under code 80.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GymInfoResponse : BaseResponse
    {
        public GymInfoResponse()
        {
        }

        public GymInfoResponse(byte storageGymTypeId, IEnumerable<GymItemDTO> gymItems)
        {
            StorageGymTypeId = storageGymTypeId;
            GymItems = gymItems.ToDictionaryList();
        }

        [DataMember(Code = 85)]
        public byte StorageGymTypeId { get; private set; }

        [DataMember(Code = 80)]
        public List<Dictionary<byte, object>> GymItems { get; private set; }
    }
}
