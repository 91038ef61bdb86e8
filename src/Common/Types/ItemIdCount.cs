/*
 * Pairs a short item id with an int count, parsed from or written to the text form "id,count".
 * ToString writes that same form, so a value survives a round trip through text.
 */
using System;
using Common.Enums;


namespace Common.Types
{
    public struct ItemIdCount
    {
        /// <summary>
        /// Splits on commas and drops empty pieces, so "12,,5" parses the same as "12,5". Pieces
        /// after the second are ignored. Fewer than two pieces throws IndexOutOfRangeException, and
        /// an id beyond short range makes short.Parse throw OverflowException.
        /// </summary>
        public ItemIdCount(string str)
        {
            // Assigning default first marks every field of the struct as assigned, which the
            // compiler requires before an instance method such as Set can be called.
            this = default(ItemIdCount);
            string[] parsed = str.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
            Set(parsed[0], parsed[1]);
        }

        public ItemIdCount(string baseItemIdStr, string levelOrCountStr)
        {
            this = default(ItemIdCount);
            Set(baseItemIdStr, levelOrCountStr);
        }
        
        public ItemIdCount(short itemId, int count)
        {
            this = default(ItemIdCount);
            this.ItemId = itemId;
            this.Count = count;
        }

        /// <summary>
        /// Stores the currency enum's numeric value as the item id, so currencies share the id
        /// space with items.
        /// </summary>
        public ItemIdCount(CurrencyType type, int count)
        {
            this = default(ItemIdCount);
            this.ItemId = (short)type;
            this.Count = count;
        }

        public short ItemId { get; private set; }

        public int Count { get; private set; }

        private void Set(string baseItemIdStr, string levelOrCountStr)
        {
            ItemId = short.Parse(baseItemIdStr);
            Count = int.Parse(levelOrCountStr);
        }

        public override string ToString()
        {
            return string.Format("{0},{1}", this.ItemId, this.Count);
        }
    }
}
