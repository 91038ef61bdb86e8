/*
 * Stores regeneration settings per item id, keyed by short. Each row gives a recovery time in
 * minutes as a short and a maximum value as a byte.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class RegeneratingItemGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "RecoveryTimeInMinutes")]
        public short RecoveryTimeInMinutes { get { return Get<short>(0); } }

        /// <summary>
        /// Stored as a byte, so the cap can be at most 255.
        /// </summary>
        [Data(Index = 1, Desc = "MaxValue")]
        public byte MaxValue { get { return Get<byte>(1); } }
    }

    // Regenerating items (energy...) by base item id.
    public class RegeneratingItemGSI : ShortKeyGSI<RegeneratingItemGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.RegeneratingItems; }
        }
    }
}
