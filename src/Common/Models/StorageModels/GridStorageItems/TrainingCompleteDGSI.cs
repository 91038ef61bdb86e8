/*
 * Holds the table of fees for finishing a training early, keyed by int seconds. GetFee walks the
 * rows in Values order and takes the fee of the first row whose key is at least the seconds left.
 */
using System.Collections.Generic;
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class TrainingCompleteDGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "Fee")]
        public int Fee { get { return Get<int>(0); } }
    }

    // Fee to complete a training now, by the seconds left: each row's key is the most seconds left it covers.
    public class TrainingCompleteDGSI : DynamicGSI<int, TrainingCompleteDGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.TrainingCompletes; }
        }

        public int GetFee(int secondsLeft)
        {
            int fee = 0;
            // Relies on Values enumerating keys in ascending order. Fee is overwritten on every
            // row, so seconds beyond every key get the last row's fee, and an empty grid gives 0.
            // With rows 60→5 and 3600→20, 30 s gives 5, 600 s gives 20 and 7200 s gives 20.
            foreach (KeyValuePair<int, TrainingCompleteDGRSI> row in Values)
            {
                fee = row.Value.Fee;
                if (secondsLeft <= row.Key)
                {
                    break;
                }
            }
            return fee;
        }

        protected override byte[] Parse(int innerKey)
        {
            // Four bytes, most significant first, so 3600 becomes { 0, 0, 14, 16 }.
            return new[] { (byte)(innerKey >> 24), (byte)(innerKey >> 16), (byte)(innerKey >> 8), (byte)innerKey };
        }

        protected override int Parse(string innerKey)
        {
            return int.Parse(innerKey);
        }

        protected override int Parse(long innerKey)
        {
            return (int)innerKey;
        }
    }
}
