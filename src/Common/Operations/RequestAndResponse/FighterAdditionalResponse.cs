/*
 * Sends two separate dictionaries, one from FighterSimpleDTO and one from FighterAdditionalDTO, so
 * base and extra fighter data arrive side by side under codes 140 and 114.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    // A fighter as the server knows it now, with its additional data.
    public class FighterAdditionalResponse : BaseResponse
    {
        public FighterAdditionalResponse()
        {
        }

        public FighterAdditionalResponse(FighterSimpleDTO fighter, FighterAdditionalDTO additional)
        {
            Fighter = fighter.ToDictionary();
            Additional = additional.ToDictionary();
        }

        /// <summary>
        /// Code 140 holds one dictionary here, while other responses use 140 for a list of
        /// fighters.
        /// </summary>
        [DataMember(Code = 140)]
        public Dictionary<byte, object> Fighter { get; private set; }

        [DataMember(Code = 114)]
        public Dictionary<byte, object> Additional { get; private set; }
    }
}
