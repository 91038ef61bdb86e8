using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class CurseWordGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Word")]
        public string Word { get { return Get<string>(0); } }
    }

    public class CurseWordGSI : DynamicGSI<short, CurseWordGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.CurseWords; }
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
