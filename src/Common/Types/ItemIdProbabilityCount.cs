/*
 * Holds an item id, a count and a drop probability stored as a short in thousandths, parsed from
 * or written to the text form "id,probability,count". Probability converts the stored value to a
 * float and caches the result in the instance. ToString writes the raw thousandths, so parsing its
 * output rebuilds the same value.
 */
using System;
using Common.Enums;

namespace Common.Types
{
    public struct ItemIdProbabilityCount
    {
        private short _itemId;
        private short _probabilityShort;
        private short _count;

        /// <summary>
        /// Splits on commas and drops empty pieces, so "5,250,1" gives ItemId 5, ProbabilityShort
        /// 250 and Count 1. Fewer than three pieces throws IndexOutOfRangeException.
        /// </summary>
        public ItemIdProbabilityCount(string str)
        {
            // Setting the whole struct to default first is needed before calling Set from a
            // constructor.
            this = default(ItemIdProbabilityCount);
            string[] parsed = str.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
            Set(parsed[0], parsed[1], parsed[2]);
        }
        
        public ItemIdProbabilityCount(string itemIdStr, string probabilityStr, string countStr)
        {
            this = default(ItemIdProbabilityCount);
            Set(itemIdStr, probabilityStr, countStr);
        }

        public ItemIdProbabilityCount(short itemId, short probabilityShort, short count)
        {
            this = default(ItemIdProbabilityCount);
            ItemId = itemId;
            ProbabilityShort = probabilityShort;
            Count = count;
        }

        public short ItemId
        {
            get { return _itemId; }
            private set { _itemId = value; }
        }

        public short ProbabilityShort
        {
            get { return _probabilityShort; }
            private set { _probabilityShort = value; }
        }

        public short Count
        {
            get { return _count; }
            private set { _count = value; }
        }

        /// <summary>
        /// Cache for Probability, null until first read. The setters that change ProbabilityShort
        /// do not reset it, so it is only consistent because those setters are private and run
        /// before any read.
        /// </summary>
        private float? _probability;

        /// <summary>
        /// Divides the thousandths by 1000, so 250 gives 0.25 and 1000 gives 1.0. Because this is a
        /// struct, the cached value lives only in the copy that was read; copies made earlier
        /// compute it again.
        /// </summary>
        public float Probability
        {
            get
            {
                if (_probability != null) { return (float)_probability; }

                _probability = ProbabilityShort/1000f;
                return (float)_probability;
            }
        }

        private void Set(string itemIdStr, string probabilityStr, string countStr)
        {
            ItemId = short.Parse(itemIdStr);
            ProbabilityShort = short.Parse(probabilityStr);
            Count = short.Parse(countStr);
        }

        public override string ToString()
        {
            return string.Format("{0},{1},{2}", this.ItemId, this.ProbabilityShort, this.Count);
        }
    }
}
