using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class GymTypeGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Required")]
        public ItemIdCount[] Required { get { return Get<ItemIdCount[]>(0); } }

        [Data(Index = 1, Desc = "MembersLimit")]
        public short MembersLimit { get { return Get<short>(1); } }

        [Data(Index = 2, Desc = "GoldStashLimit")]
        public int GoldStashLimit { get { return Get<int>(2); } }

        [Data(Index = 3, Desc = "CollectPerMemberPerMinute")]
        public float CollectPerMemberPerMinute { get { return Get<float>(3); } }

        [Data(Index = 4, Desc = "CostPerMemberPerMinute")]
        public float CostPerMemberPerMinute { get { return Get<float>(4); } }
    }

    public class GymTypeGSI : ByteStaticGSI<GymTypeGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.GymTypes; }
        }
    }
}
