/*
 * Gives any ICountableItemsResponse, FightResponse included, one way to read its countable items
 * back as CountableItemDTO objects.
 */
using System.Collections.Generic;
using Common.Operations.DataTransferObjects;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse.Interfaces
{
    public static class ICountableItemsResponseExt
    {
        public static IEnumerable<CountableItemDTO> GetCountableItems(this ICountableItemsResponse response)
        {
            return response.CountableItems.ToDTOEnumerable<CountableItemDTO>();
        }
    }
}
