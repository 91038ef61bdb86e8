/*
 * Defines the byte-keyed MoveOutcomeTypes grid. Each row has one raw, non-localized English name
 * in column 0.
 */
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    // A move's outcome (Miss, Block, Crit, Success...), by MoveOutcomeEnum value.
    public class MoveOutcomeTypeGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "NameEN")]
        public string NameEN { get { return Get<string>(0); } }
    }

    public class MoveOutcomeTypeGSI : ByteStaticGSI<MoveOutcomeTypeGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.MoveOutcomeTypes; }
        }
    }
}
