using System;
using System.Collections;
using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using Zadzen.Logger;

namespace Zadzen.Storage
{
    // The game data tables. The server sends rows in SyncStorageResponse: Updated maps a storage key
    // (grid key in the top byte, the row's inner key below, see StorageKey) to the row's column values
    // (an array or list, one value per [Data] Index); Deleted lists keys to remove (after the updates); Version is the storage
    // version the client then holds. Grids are made on first use and filled from the rows loaded so far.
    public static class Storage
    {
        private static readonly Dictionary<byte, Dictionary<long, IList>> rows = new Dictionary<byte, Dictionary<long, IList>>();
        private static readonly Dictionary<Type, GridStorageItem> grids = new Dictionary<Type, GridStorageItem>();

        public static long StorageKey(byte gridKey, long innerKey)
        {
            return ((long)gridKey << 56) | (innerKey & 0x00FFFFFFFFFFFFFFL);
        }

        public static T GetGrid<T>() where T : GridStorageItem, new()
        {
            lock (rows)
            {
                GridStorageItem grid;
                if (!grids.TryGetValue(typeof(T), out grid))
                {
                    grid = new T();
                    Dictionary<long, IList> gridRows;
                    if (rows.TryGetValue(grid.GridKey, out gridRows))
                    {
                        foreach (KeyValuePair<long, IList> row in gridRows)
                        {
                            grid.Set(row.Key, row.Value);
                        }
                    }
                    grids[typeof(T)] = grid;
                }
                return (T)grid;
            }
        }

        // Loads the rows that the server sent into the storage and the grids already made.
        public static void Load(SyncStorageResponse response)
        {
            lock (rows)
            {
                if (response.Updated != null)
                {
                    foreach (KeyValuePair<long, object> row in response.Updated)
                    {
                        IList columns = row.Value as IList;
                        if (columns == null)
                        {
                            Log.w("[Storage] Row {0} has no columns", row.Key);
                            continue;
                        }
                        Dictionary<long, IList> gridRows;
                        if (!rows.TryGetValue(GridKeyOf(row.Key), out gridRows))
                        {
                            rows[GridKeyOf(row.Key)] = gridRows = new Dictionary<long, IList>();
                        }
                        gridRows[InnerKeyOf(row.Key)] = columns;
                        foreach (GridStorageItem grid in GridsOf(GridKeyOf(row.Key)))
                        {
                            grid.Set(InnerKeyOf(row.Key), columns);
                        }
                    }
                }
                if (response.Deleted != null)
                {
                    foreach (long key in response.Deleted)
                    {
                        Dictionary<long, IList> gridRows;
                        if (rows.TryGetValue(GridKeyOf(key), out gridRows))
                        {
                            gridRows.Remove(InnerKeyOf(key));
                        }
                        foreach (GridStorageItem grid in GridsOf(GridKeyOf(key)))
                        {
                            grid.Remove(InnerKeyOf(key));
                        }
                    }
                }
            }
        }

        private static byte GridKeyOf(long key)
        {
            return (byte)((ulong)key >> 56);
        }

        private static long InnerKeyOf(long key)
        {
            return key & 0x00FFFFFFFFFFFFFFL;
        }

        private static IEnumerable<GridStorageItem> GridsOf(byte gridKey)
        {
            List<GridStorageItem> found = new List<GridStorageItem>();
            foreach (GridStorageItem grid in grids.Values)
            {
                if (grid.GridKey == gridKey)
                {
                    found.Add(grid);
                }
            }
            return found;
        }
    }
}
