using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    // What the server changed: the fee taken, the fighter's skills, the training removed.
    public class CompleteRestingResponse : BaseResponse
    {
        public CompleteRestingResponse()
        {
        }

        public CompleteRestingResponse(ChangePropertiesDTO changes)
        {
            ChangeProperties = changes.ToDictionary();
        }

        [DataMember(Code = (byte)60, IsOptional = false)]
        public Dictionary<byte, object> ChangeProperties { get; private set; }
    }
}
