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

        [DataMember(Code = 30)]
        public List<Dictionary<byte, object>> Fights { get; private set; }
    }

    public static class FightHistoryResponseExt
    {
        public static IEnumerable<FightHistoryDTO> GetFights(this FightHistoryResponse response)
        {
            return response.Fights.ToDTOEnumerable<FightHistoryDTO>();
        }
    }
}
