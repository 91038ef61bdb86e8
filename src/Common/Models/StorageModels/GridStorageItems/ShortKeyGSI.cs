/*
 * Base for grids keyed by short. It turns a key into two bytes, and reads a key back from text or
 * from a long.
 */
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    // A grid keyed by a short (quests, curse words, regenerating items...).
    public abstract class ShortKeyGSI<TRow> : DynamicGSI<short, TRow> where TRow : GridRowStorageItem, new()
    {
        protected override byte[] Parse(short innerKey)
        {
            // High byte first: 258 becomes { 1, 2 }, and -1 becomes { 255, 255 }.
            return new[] { (byte)(innerKey >> 8), (byte)innerKey };
        }

        protected override short Parse(string innerKey)
        {
            return short.Parse(innerKey);
        }

        protected override short Parse(long innerKey)
        {
            // The cast keeps the low 16 bits, so 65537 becomes 1.
            return (short)innerKey;
        }
    }
}
