/*
 * Defines bank item rows and the grid that holds them. The columns are type (0), active flag (1),
 * resources (2), price (3), name (4) and description (5). Properties are declared out of column
 * order; the index passed to Get or GetLocalized sets which column each one reads. The grid takes
 * everything from ByteStaticGSI except its grid key.
 */
using System;
using System.Collections.Generic;
using Common.Enums;
using Common.Helpers;
using Common.Types;
using Zadzen.Storage;
using TimeData = System.Int32;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class BankItemGRSI
        : GridRowStorageItem
    {
        public BankItemGRSI()
        { }

        /// <summary>
        /// DescriptionTranslate only carries column 5's Data attribute and returns a new empty
        /// dictionary; Description holds the localized text.
        /// </summary>
        [Data(Index = 5, Desc = "Description")]
        public Dictionary<string, string> DescriptionTranslate
        {
            get
            {
                return new Dictionary<string, string>();
            }
        }
        public string Description
        {
            get
            {
                return GetLocalized(5);
            }
        }

        [Data(Index = 1, Desc = "IsActive")]
        public bool IsActive
        {
            get
            {
                return Get<bool>(1);
            }
        }

        /// <summary>
        /// The same pattern holds for the name in column 4.
        /// </summary>
        [Data(Index = 4, Desc = "Name")]
        public Dictionary<string, string> NameTranslate
        {
            get
            {
                return new Dictionary<string, string>();
            }
        }
        public string Name
        {
            get
            {
                return GetLocalized(4);
            }
        }

        /// <summary>
        /// Price and Resources are both ItemIdCount arrays, read from columns 3 and 2.
        /// </summary>
        [Data(Index = 3, Desc = "Price")]
        public ItemIdCount[] Price
        {
            get
            {
                return Get<ItemIdCount[]>(3);
            }
        }

        [Data(Index = 2, Desc = "Resources")]
        public ItemIdCount[] Resources
        {
            get
            {
                return Get<ItemIdCount[]>(2);
            }
        }

        [Data(Index = 0, Desc = "Type")]
        public byte Type
        {
            get
            {
                return Get<byte>(0);
            }
        }
    }


    public class BankItemGSI : ByteStaticGSI<BankItemGRSI>
    {

        public override byte GridKey
        {
            // This key selects which stored grid the base class loads.
            get { return (byte)StorageKeyType.BankItems; }
        }

    }
}
