/*
 * Returns the user's fighters, built from simple fighter DTOs, as field-number dictionaries, plus
 * a helper that decodes one dictionary.
 */
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse.Interfaces;
using System.Collections.Generic;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class UserFightersResponse : BaseResponse, IFightersResponse
    {
        public UserFightersResponse()
        {
        }

        /// <summary>
        /// Each FighterSimpleDTO becomes one dictionary in the Fighters list, keeping input order.
        /// </summary>
        public UserFightersResponse(IEnumerable<FighterSimpleDTO> fighters)
        {
            Fighters = fighters.ToDictionaryList();
        }

        [DataMember(Code = 140, IsOptional = false)]
        public List<Dictionary<byte, object>> Fighters { get; private set; }
    }

    public static class GetUserFightersResponseExt
    {
        /// <summary>
        /// A plain static method, not an extension: it takes one fighter dictionary and decodes it
        /// as FighterInfoDTO.
        /// </summary>
        public static FighterInfoDTO GetFighterInfo(Dictionary<byte, object> fighterInfo)
        {
            return fighterInfo.ToDTO<FighterInfoDTO>();
        }
    }
}
