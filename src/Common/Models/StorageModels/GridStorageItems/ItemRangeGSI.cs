/*
 * Maps each ItemType to a From..To range of item ids. Instance fetches the grid registered in
 * Storage. The three Parse overloads turn an ItemType key into a one-byte key, and parse one back
 * from text or from a long.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    // The base item ids (From..To) that an item type covers.
    public class ItemRangeGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "From")]
        public short From { get { return Get<short>(0); } }

        [Data(Index = 1, Desc = "To")]
        public short To { get { return Get<short>(1); } }
    }

    public class ItemRangeGSI : EnumKeyGSI<ItemType, ItemRangeGRSI>
    {
        public static ItemRangeGSI Instance
        {
            get { return Storage.GetGrid<ItemRangeGSI>(); }
        }

        public override byte GridKey
        {
            get { return (byte)StorageKeyType.ItemRanges; }
        }

        protected override byte[] Parse(ItemType innerKey)
        {
            // One byte per key: the enum value cast to byte, so an ItemType of 3 becomes { 3 }.
            return new[] { (byte)innerKey };
        }

        protected override ItemType Parse(string innerKey)
        {
            // Text keys are read as a byte number and not as an enum member name, so "3" parses. A
            // member name throws FormatException, and a value above 255 throws OverflowException.
            return (ItemType)byte.Parse(innerKey);
        }

        protected override ItemType Parse(long innerKey)
        {
            return (ItemType)(byte)innerKey;
        }
    }
}
