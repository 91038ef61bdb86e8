/*
 * Holds small byte-keyed lookup grids. NameGRSI carries only a localized name in column 0.
 * Nationality rows add a byte region id in column 1.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    // A row holding only a localized name (locations, regions, gender groups, weight classes, disciplines, tactics).
    public class NameGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Name")]
        public string Name { get { return GetLocalized(0); } }
    }

    /// <summary>
    /// Regions, gender groups and weight classes all use NameGRSI rows, so only the StorageKeyType
    /// returned by GridKey tells these grids apart.
    /// </summary>
    public class RegionGSI : ByteStaticGSI<NameGRSI>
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

    public class GenderGroupGSI : ByteStaticGSI<NameGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.GenderGroup; }
        }
    }

    public class WeightClassGSI : ByteStaticGSI<NameGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.WeightClasses; }
        }
    }
}
