/*
 * Bundles a fight result: the fight as one dictionary, countable items as a list of dictionaries,
 * and an int rank difference. Because it implements ICountableItemsResponse and IFightResponse,
 * the shared GetCountableItems and IFightResponseExt.GetFight extensions can read it, while
 * FightResponseExt.GetFight reads Fight the same way for the concrete type.
 */
using Common.Operations.DataTransferObjects;
using System.Collections.Generic;
using Common.Operations.RequestAndResponse.Interfaces;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class FightResponse : BaseResponse, ICountableItemsResponse, IFightResponse
    {
        public FightResponse()
        {
        }

        /// <summary>
        /// Converts the fight and the item list at construction; only their dictionary forms are
        /// kept.
        /// </summary>
        public FightResponse(FightDTO fight, IEnumerable<CountableItemDTO> countableItems, int rankDifference)
        {
            Fight = fight.ToDictionary();
            CountableItems = countableItems.ToDictionaryList();
            RankDifference = rankDifference;
        }

        [DataMember(Code = 179, IsOptional = true)]
        public List<Dictionary<byte, object>> CountableItems { get; private set; }

        [DataMember(Code = 40)]
        public Dictionary<byte, object> Fight { get; private set; }

        [DataMember(Code = 39, IsOptional = true)]
        public int RankDifference { get; private set; }
    }

    public static class FightResponseExt
    {
        public static FightDTO GetFight(this FightResponse response)
        {
            return response.Fight.ToDTO<FightDTO>();
        }
    }
}
