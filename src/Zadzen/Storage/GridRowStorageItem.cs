using System.Collections;
using Zadzen.Operations.Types;

namespace Zadzen.Storage
{
    // One row of a storage grid: its column values as they came from the server, read by index.
    public abstract class GridRowStorageItem
    {
        private IList columns;

        internal void SetColumns(IList values)
        {
            columns = values;
        }

        // The column's value converted to T (numbers, enums, arrays, ItemIdCount[] from "id,count" strings...).
        protected T Get<T>(int index)
        {
            object value = columns != null && index >= 0 && index < columns.Count ? columns[index] : null;
            return (T)ValueConvert.To(value, typeof(T));
        }

        // A localized column holds the localization term; it is returned as stored (no translation here).
        protected string GetLocalized(int index, string language = null)
        {
            return Get<string>(index);
        }
    }
}
