/*
 * Defines the item grid, keyed by short, so the key bytes come from ShortKeyGSI's two-byte
 * encoding. Each ItemGRSI reads its columns by index.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class ItemGRSI : GridRowStorageItem
    {
        /// <summary>
        /// Read through GetLocalized, so this is the localized text and not the raw column value.
        /// </summary>
        [Data(Index = 0, Desc = "DisplayName")]
        public string DisplayName { get { return GetLocalized(0); } }

        [Data(Index = 1, Desc = "Tier")]
        public byte Tier { get { return Get<byte>(1); } }

        [Data(Index = 2, Desc = "ItemCategoryId")]
        public byte ItemCategoryId { get { return Get<byte>(2); } }

        // How much shorter (in percent) a training with this item is.
        [Data(Index = 3, Desc = "TrainingTimeReduce")]
        public byte TrainingTimeReduce { get { return Get<byte>(3); } }
    }

    public class ItemGSI : ShortKeyGSI<ItemGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Items; }
        }
    }
}
