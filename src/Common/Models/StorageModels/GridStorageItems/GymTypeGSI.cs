/*
 * Defines the gym type grid. GymTypeGRSI reads each stored column of a row by its index through
 * Get or GetLocalized. GymTypeGSI binds those rows to the StorageKeyType.GymTypes grid.
 * LocationGRSI follows the row's LocationId into the location grid held by Storage, so a gym type
 * leads on to its location's name row.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class GymTypeGRSI : GridRowStorageItem
    {
        /// <summary>
        /// Each property's Data Index matches the index it passes to Get, so changing one without
        /// the other reads the wrong column.
        /// </summary>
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

        /// <summary>
        /// Name and Description go through GetLocalized rather than Get&lt;string&gt;, so they
        /// return localized text.
        /// </summary>
        [Data(Index = 5, Desc = "Name")]
        public string Name { get { return GetLocalized(5); } }

        [Data(Index = 6, Desc = "Tier")]
        public byte Tier { get { return Get<byte>(6); } }

        [Data(Index = 7, Desc = "Description")]
        public string Description { get { return GetLocalized(7); } }

        [Data(Index = 8, Desc = "PersonnelLimit")]
        public short PersonnelLimit { get { return Get<short>(8); } }

        [Data(Index = 9, Desc = "SpaceLimit")]
        public short SpaceLimit { get { return Get<short>(9); } }

        [Data(Index = 10, Desc = "LocationId")]
        public byte LocationId { get { return Get<byte>(10); } }

        [Data(Index = 11, Desc = "GoldUpkeep")]
        public int GoldUpkeep { get { return Get<int>(11); } }

        /// <summary>
        /// Not a stored column, so it has no Data attribute. Each read looks up the LocationId row
        /// in LocationGSI again, and nothing is cached here.
        /// </summary>
        public NameGRSI LocationGRSI { get { return Storage.GetGrid<LocationGSI>().Get(LocationId); } }
    }

    public class GymTypeGSI : ByteStaticGSI<GymTypeGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.GymTypes; }
        }
    }
}
