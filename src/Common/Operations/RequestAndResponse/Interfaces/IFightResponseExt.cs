/*
 * Lets any IFightResponse, such as FightResponse, read its Fight dictionary back as a FightDTO.
 */
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Interfaces
{
    public static class IFightResponseExt
    {
        public static FightDTO GetFight(this IFightResponse response)
        {
            return response.Fight.ToDTO<FightDTO>();
        }
    }
}
