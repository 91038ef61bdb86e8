/*
 * Carries past fights as byte-keyed dictionaries; the constructor flattens FightHistoryDTO objects
 * and GetFights turns them back into DTOs for the reader.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FightHistoryResponse : BaseResponse
    {
        public FightHistoryResponse()
        {
        }

        public FightHistoryResponse(IEnumerable<FightHistoryDTO> fights)
        {
            Fights = fights.ToDictionaryList();
        }

        [DataMember(Code = 30)]
        public List<Dictionary<byte, object>> Fights { get; private set; }
    }

    public static class FightHistoryResponseExt
    {
        /// <summary>
        /// Converts Fights as it stands; after the parameterless constructor Fights is null and is
        /// handed on as null.
        /// </summary>
        public static IEnumerable<FightHistoryDTO> GetFights(this FightHistoryResponse response)
        {
            return response.Fights.ToDTOEnumerable<FightHistoryDTO>();
        }
    }
}
