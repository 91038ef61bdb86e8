using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Storage;

namespace Common.Helpers
{
    public static class ItemHelper
    {
        // The storage row of a regenerating item.
        public static RegeneratingItemGRSI GetRegenSI(short baseItemId)
        {
            return Storage.GetGrid<RegeneratingItemGSI>().Get(baseItemId);
        }
    }
}
