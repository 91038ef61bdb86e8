using System.Linq;
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class QuickFightGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "CompleteRestingFee")]
        public ItemIdCount[] CompleteRestingFee { get { return Get<ItemIdCount[]>(0); } }

        [Data(Index = 1, Desc = "NextOpponentPrice")]
        public ItemIdCount[] NextOpponentPrice { get { return Get<ItemIdCount[]>(1); } }

        // What a win at this difficulty brings.
        [Data(Index = 2, Desc = "Reward")]
        public ItemIdCount[] Reward { get { return Get<ItemIdCount[]>(2); } }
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

        // The price of another quick-fight opponent: the grid-wide value, kept in the first row.
        public ItemIdCount[] NextOpponentPrice
        {
            get { return Values.Values.First().NextOpponentPrice; }
        }
    }
}
