/*
 * Defines the appearance-detail row and the grid that holds it, keyed by a byte. Each row property
 * reads one column by index through Get<T>, and its Data attribute records that index and a
 * description. The grid's three Parse overloads convert the key to a one-byte array and from a
 * string or a long. The static Instance fetches the grid from Storage on every access.
 */
using Zadzen;
using Common.Types;
using Zadzen.Storage;
using System;
using System.Collections.Generic;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class AppearanceDetailGRSI
        : GridRowStorageItem
    {
        public AppearanceDetailGRSI()
        { }

        [Data(Index = 0, Desc = "ItemId")]
        public byte ItemId
        {
            get { return Get<byte>(0); }
        }

        /// <summary>
        /// Name reads the localized text of column 1.
        /// </summary>
        public string Name { get { return GetLocalized(1);}
        }


        /// <summary>
        /// NameTranslate carries column 1's Data attribute, but its getter returns a new empty
        /// dictionary each time.
        /// </summary>
        [Data(Index = 1, Desc = "Name")]
        public Dictionary<string, string> NameTranslate { get { return new Dictionary<string, string>();} }


        [Data(Index = 2, Desc = "Price")]
        public ItemIdCount[] Price
        {
            get { return Get<ItemIdCount[]>(2); }
        }

        [Data(Index = 3, Desc = "Type")]
        public byte Type
        {
            get { return Get<byte>(3); }
        }

        [Data(Index = 4, Desc = "Gender")]
        public byte Gender
        {
            get { return Get<byte>(4); }
        }

        [Data(Index = 5, Desc = "Rarity")]
        public float  Rarity
        {
            get { return Get<float>(5); }
        }

        /// <summary>
        /// Quests, achievements and weight classes are stored as arrays of shorts.
        /// </summary>
        [Data(Index = 6, Desc = "RequiredQuests")]
        public short[] RequiredQuests
        {
            get { return Get<short[]>(6); }
        }

        [Data(Index = 7, Desc = "RequiredAchievements")]
        public short[] RequiredAchievements
        {
            get { return Get<short[]>(7); }
        }


        [Data(Index = 8, Desc = "WeightClasses")]
        public short[] WeightClasses
        {
            get { return Get<short[]>(8); }
        }
    }


    public class AppearanceDetailGSI : DynamicGSI<byte, AppearanceDetailGRSI>
    {
        public AppearanceDetailGSI()
            : base()
        { }
 

        public static AppearanceDetailGSI Instance
        {
            get { return Storage.GetGrid<AppearanceDetailGSI>(); }
        }
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.AppearanceDetails; }
        }


        protected override byte[] Parse(byte innerKey)
        {
            // The key is written as a single byte.
            return new[] {innerKey};
        }

        protected override byte Parse(string innerKey)
        {
            return byte.Parse(innerKey);
        }

        protected override byte Parse(long innerKey)
        {
            // The cast keeps only the low 8 bits, so 258 becomes 2.
            return (byte) innerKey;
        }

    }
}
