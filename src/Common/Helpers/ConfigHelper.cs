using Common.Enums;
using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Storage;

namespace Common.Helpers
{
    public static class ConfigHelper
    {
        // A game setting from the config grid.
        public static float Get(ConfigTypes type)
        {
            return Storage.GetGrid<ConfigGSI>().Get(type).Value;
        }
    }
}
