using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    // A fight tactic (a discipline's choice): its name.
    public class TacticGRSI : NameGRSI
    {
    }

    public class TacticGSI : ByteStaticGSI<TacticGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Tactics; }
        }
    }
}
