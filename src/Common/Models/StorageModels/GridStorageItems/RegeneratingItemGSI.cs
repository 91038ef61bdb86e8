using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class RegeneratingItemGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "RecoveryTimeInMinutes")]
        public short RecoveryTimeInMinutes { get { return Get<short>(0); } }

        [Data(Index = 1, Desc = "MaxValue")]
        public byte MaxValue { get { return Get<byte>(1); } }
    }

    // Regenerating items (energy...) by base item id.
    public class RegeneratingItemGSI : DynamicGSI<short, RegeneratingItemGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.RegeneratingItems; }
        }

        protected override byte[] Parse(short innerKey)
        {
            return new[] { (byte)(innerKey >> 8), (byte)innerKey };
        }

        protected override short Parse(string innerKey)
        {
            return short.Parse(innerKey);
        }

        protected override short Parse(long innerKey)
        {
            return (short)innerKey;
        }
    }
}
