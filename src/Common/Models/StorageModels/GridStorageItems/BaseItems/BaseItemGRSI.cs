/*
 * Base row type requiring every item row to expose its price as item-count pairs.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems.BaseItems
{
    public abstract class BaseItemGRSI
        : GridRowStorageItem
    {
        public abstract ItemIdCount[] PriceInCountableItems { get; }
    }
}
