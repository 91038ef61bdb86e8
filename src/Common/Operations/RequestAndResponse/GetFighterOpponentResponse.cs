/*
 * Returns one opponent as an optional dictionary under code 38; GetFightOpponent turns it back
 * into a FighterSimpleDTO, and NextFighterOpponentResponse derives from this type, so the same
 * extension reads it.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class GetFighterOpponentResponse : BaseResponse
    {
        public GetFighterOpponentResponse()
        {
        }

        public GetFighterOpponentResponse(FighterSimpleDTO opponent)
        {
            Opponent = opponent.ToDictionary();
        }

        [DataMember(Code = 38, IsOptional = true)]
        public Dictionary<byte, object> Opponent { get; private set; }
    }

    public static class GetFighterOpponentResponseExt
    {
        /// <summary>
        /// Shares its name with IFightersResponseExt.GetFightOpponent, which instead takes an index
        /// into a fighter list.
        /// </summary>
        public static FighterSimpleDTO GetFightOpponent(this GetFighterOpponentResponse response)
        {
            return response.Opponent.ToDTO<FighterSimpleDTO>();
        }
    }
}
