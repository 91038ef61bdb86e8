using System;
using System.Collections;
using System.Collections.Generic;

namespace Zadzen.Storage
{
    // A storage grid (one game data table, GridKey = its StorageKeyType), as Storage loads it.
    public abstract class GridStorageItem
    {
        public abstract byte GridKey { get; }

        internal abstract void Set(long innerKey, IList columns);

        internal abstract void Remove(long innerKey);
    }

    // A storage grid whose rows TRow are found by the inner key TKey.
    public abstract class GridStorageItem<TKey, TRow> : GridStorageItem where TRow : GridRowStorageItem, new()
    {
        private readonly SortedDictionary<TKey, TRow> values = new SortedDictionary<TKey, TRow>();

        public SortedDictionary<TKey, TRow> Values
        {
            get { return values; }
        }

        public IEnumerable<TKey> Keys
        {
            get { return values.Keys; }
        }

        public TRow Get(TKey innerKey)
        {
            TRow row;
            return values.TryGetValue(innerKey, out row) ? row : null;
        }

        public bool ContainsInnerKey(TKey innerKey)
        {
            return values.ContainsKey(innerKey);
        }

        internal override void Set(long innerKey, IList columns)
        {
            TRow row = new TRow();
            row.SetColumns(columns);
            values[Parse(innerKey)] = row;
        }

        internal override void Remove(long innerKey)
        {
            values.Remove(Parse(innerKey));
        }

        protected abstract byte[] Parse(TKey innerKey);

        protected abstract TKey Parse(string innerKey);

        protected abstract TKey Parse(long innerKey);
    }

    // A grid keyed by an enum.
    public abstract class EnumKeyGSI<TKey, TRow> : GridStorageItem<TKey, TRow> where TRow : GridRowStorageItem, new()
    {
    }

    // A grid keyed by a value the grid parses itself.
    public abstract class DynamicGSI<TKey, TRow> : GridStorageItem<TKey, TRow> where TRow : GridRowStorageItem, new()
    {
    }

    // A grid keyed by a byte.
    public abstract class ByteStaticGSI<TRow> : GridStorageItem<byte, TRow> where TRow : GridRowStorageItem, new()
    {
        protected override byte[] Parse(byte innerKey)
        {
            return new[] { innerKey };
        }

        protected override byte Parse(string innerKey)
        {
            return byte.Parse(innerKey);
        }

        protected override byte Parse(long innerKey)
        {
            return (byte)innerKey;
        }
    }
}
