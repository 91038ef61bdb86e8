using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    // A fight tactic (a discipline's choice): its name.
    public class TacticGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Name")]
        public string Name { get { return GetLocalized(0); } }
    }

    public class TacticGSI : ByteStaticGSI<TacticGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Tactics; }
        }
    }
}
