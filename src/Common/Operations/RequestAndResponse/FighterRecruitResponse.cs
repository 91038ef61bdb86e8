/*
 * Wraps the one recruited fighter in a one-element array before converting, so Fighters has the
 * list shape the IFightersResponse extensions read, and GetFightOpponent(0) returns that fighter.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse.Interfaces;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    // The recruited fighter, now one of the gym's own.
    public class FighterRecruitResponse : BaseResponse, IFightersResponse
    {
        public FighterRecruitResponse()
        {
        }

        public FighterRecruitResponse(FighterSimpleDTO fighter)
        {
            Fighters = new[] { fighter }.ToDictionaryList();
        }

        [DataMember(Code = 140, IsOptional = false)]
        public List<Dictionary<byte, object>> Fighters { get; private set; }
    }
}
