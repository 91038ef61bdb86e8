/*
 * Defines the curse-word grid: each row holds one word in column 0, and the grid is keyed by a
 * short under the CurseWords storage key.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class CurseWordGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Word")]
        public string Word { get { return Get<string>(0); } }
    }

    public class CurseWordGSI : ShortKeyGSI<CurseWordGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.CurseWords; }
        }
    }
}
