/*
 * Returns the user's countable items as field-number dictionaries and can filter them by item
 * type. A type maps to an inclusive id range taken from ItemRangeGSI, and items whose base id
 * falls in that range are selected.
 */
using Common.Enums;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse.Interfaces;
using System.Collections.Generic;
using Common.Types;
using Zadzen.Operations.DataTransferObjects;
using Zadzen.Operations.RequestAndResponse;
using Zadzen.Operations.Types;

namespace Common.Operations.RequestAndResponse
{
    public class UserCountableItemsResponse : BaseResponse, ICountableItemsResponse
    {
        public UserCountableItemsResponse()
        {
        }

        /// <summary>
        /// Each CountableItemDTO becomes one dictionary in the list, in input order.
        /// </summary>
        public UserCountableItemsResponse(IEnumerable<CountableItemDTO> countableItems)
        {
            CountableItems = countableItems.ToDictionaryList();
        }

        [DataMember(Code = 179, IsOptional = false)]
        public List<Dictionary<byte, object>> CountableItems { get; private set; }


        /// <summary>
        /// An iterator, so nothing runs, not even the range lookup, until the result is enumerated.
        /// Both bounds are inclusive: for a range From 100 To 199, ids 100 and 199 are yielded and
        /// 200 is not.
        /// </summary>
        public IEnumerable<CountableItemDTO> GetItemsByType( Common.Types.ItemType itemType)
        {
            ItemRangeGRSI itemRange = ItemRangeGSI.Instance.Get(itemType);
            foreach( CountableItemDTO item in this.GetCountableItems()){
                if (item.BaseItemId >= itemRange.From && item.BaseItemId <= itemRange.To)
                {
                    yield return item;
                }
            }
    }

    }
}
