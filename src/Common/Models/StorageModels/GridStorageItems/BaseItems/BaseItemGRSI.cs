using Common.Types;
using Obravel.Storage;

namespace Common.Models.StorageModels.GridStorageItems.BaseItems
{
    public abstract class BaseItemGRSI
        : GridRowStorageItem
    {
        public abstract ItemIdCount[] PriceInCountableItems { get; }
    }
}
