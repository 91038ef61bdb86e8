/*
 * Defines the quest action grid, keyed by the QuestAction enum, with one navigation id per row.
 * The Parse overloads turn a key into a single byte and back.
 */
using Common.Enums;
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class QuestActionGRSI : GridRowStorageItem
    {
        // Where the player is taken to do the quest (NavigationQuestsManager): the screen type; 0 (Main) = nowhere.
        [Data(Index = 0, Desc = "NavigationId")]
        public short NavigationId { get { return Get<short>(0); } }
    }

    public class QuestActionGSI : EnumKeyGSI<QuestAction, QuestActionGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.QuestActions; }
        }

        protected override byte[] Parse(QuestAction innerKey)
        {
            return new[] { (byte)innerKey };
        }

        protected override QuestAction Parse(string innerKey)
        {
            // Text keys here are enum member names, unlike ItemRangeGSI. Enum.Parse also accepts
            // numeric text, and it throws ArgumentException on an unknown name.
            return (QuestAction)System.Enum.Parse(typeof(QuestAction), innerKey);
        }

        protected override QuestAction Parse(long innerKey)
        {
            // Only the low byte of the long is kept, so 258 becomes 2.
            return (QuestAction)(byte)innerKey;
        }
    }
}
