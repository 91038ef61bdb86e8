using System.Linq;
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class QuickFightGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "CompleteRestingFee")]
        public ItemIdCount[] CompleteRestingFee { get { return Get<ItemIdCount[]>(0); } }
    }

    public class QuickFightGSI : ByteStaticGSI<QuickFightGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.QuickFight; }
        }

        // The price to end a fighter's rest now: the grid-wide value, kept in the first row.
        public ItemIdCount[] CompleteRestingFee
        {
            get { return Values.Values.First().CompleteRestingFee; }
        }
    }
}
