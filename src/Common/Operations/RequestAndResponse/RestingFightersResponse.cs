/*
 * Carries the resting fighters in a response: each RestingFighterDTO becomes a byte-keyed
 * dictionary, and the list goes out under member code 180, which is marked not optional.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class RestingFightersResponse : BaseResponse
    {
        /// <summary>
        /// Leaves RestingFighters null.
        /// </summary>
        public RestingFightersResponse()
        {
        }

        public RestingFightersResponse(IEnumerable<RestingFighterDTO> restingFighters)
        {
            RestingFighters = restingFighters.ToDictionaryList();
        }

        [DataMember(Code = 180, IsOptional = false)]
        public List<Dictionary<byte, object>> RestingFighters { get; private set; }
    }
}
