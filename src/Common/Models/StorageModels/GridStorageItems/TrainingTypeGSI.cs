/*
 * Defines the byte-keyed training types. Each row lists the trained skill ids, the completion item
 * id, a localized name and a duration in minutes. The grid also exposes the completion item id of
 * the row it enumerates first.
 */
using System.Linq;
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class TrainingTypeGRSI : GridRowStorageItem
    {
        [Data(Index = 0, Desc = "TrainingSkills")]
        public byte[] TrainingSkills { get { return Get<byte[]>(0); } }

        [Data(Index = 1, Desc = "CompleteTrainingBaseItemId")]
        public short CompleteTrainingBaseItemId { get { return Get<short>(1); } }

        [Data(Index = 2, Desc = "Name")]
        public string Name { get { return GetLocalized(2); } }

        [Data(Index = 3, Desc = "DurationInMinutes")]
        public short DurationInMinutes { get { return Get<short>(3); } }
    }

    public class TrainingTypeGSI : ByteStaticGSI<TrainingTypeGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.TrainingTypes; }
        }

        // The item paid to complete a training now: the grid-wide value, kept in the first row.
        public short CompleteTrainingBaseItemId
        {
            // First() throws InvalidOperationException on an empty grid, and the column is never
            // read from any later row.
            get { return Values.Values.First().CompleteTrainingBaseItemId; }
        }
    }
}
