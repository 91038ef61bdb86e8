using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class RegionGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Name")]
        public string Name { get { return GetLocalized(0); } }
    }

    public class RegionGSI : ByteStaticGSI<RegionGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Regions; }
        }
    }

    public class NationalityGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Name")]
        public string Name { get { return GetLocalized(0); } }

        [Data(Index = 1, Desc = "Region")]
        public byte RegionId { get { return Get<byte>(1); } }
    }

    public class NationalityGSI : ByteStaticGSI<NationalityGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Nationalities; }
        }
    }

    public class GenderGroupGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Name")]
        public string Name { get { return GetLocalized(0); } }
    }

    public class GenderGroupGSI : ByteStaticGSI<GenderGroupGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.GenderGroup; }
        }
    }

    public class WeightClassGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Name")]
        public string Name { get { return GetLocalized(0); } }
    }

    public class WeightClassGSI : ByteStaticGSI<WeightClassGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.WeightClasses; }
        }
    }
}
