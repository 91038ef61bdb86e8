/*
 * Returns fighters as a list of dictionaries under code 140; as an IFightersResponse it is read
 * back with GetFighters, or one element by index with GetFightOpponent.
 */
using Common.Operations.DataTransferObjects;
using System.Collections.Generic;
using Common.Operations.RequestAndResponse.Interfaces;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FriendsFightersResponse : BaseResponse, IFightersResponse
    {
        public FriendsFightersResponse()
        {
        }

        public FriendsFightersResponse(IEnumerable<FighterSimpleDTO> fighters)
        {
            Fighters = fighters.ToDictionaryList();
        }

        [DataMember(Code = 140)]
        public List<Dictionary<byte, object>> Fighters { get; private set; }
    }
}
