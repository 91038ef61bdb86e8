/*
 * Defines two grids that share one column layout: quests and quest items. QuestRowBase reads
 * columns 0 to 6 and implements IQuest. QuestGRSI adds the action in column 7, and QuestItemsGRSI
 * adds nothing. Both grids are keyed by short through ShortKeyGSI.
 */
using System.Collections.Generic;
using Common.Enums;
using Common.Types;
using Zadzen.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    // A quest's columns, shared by the quest and quest-item grids.
    public abstract class QuestRowBase : GridRowStorageItem, IQuest
    {
        [Data(Index = 0, Desc = "Type")]
        public QuestType Type { get { return Get<QuestType>(0); } }

        /// <summary>
        /// Name and Description carry no Data attribute. The Data tags for columns 1 and 2 sit on
        /// the Translate properties beside them, while the localized text itself is read here
        /// through GetLocalized.
        /// </summary>
        public string Name { get { return GetLocalized(1); } }

        [Data(Index = 1, Desc = "Name")]
        public Dictionary<string, string> NameTranslate { get { return new Dictionary<string, string>(); } }

        public string Description { get { return GetLocalized(2); } }

        [Data(Index = 2, Desc = "Description")]
        public Dictionary<string, string> DescriptionTranslate { get { return new Dictionary<string, string>(); } }

        [Data(Index = 3, Desc = "ActionCount")]
        public int ActionCount { get { return Get<int>(3); } }

        [Data(Index = 4, Desc = "NavigationValues")]
        public short[] NavigationValues { get { return Get<short[]>(4); } }

        [Data(Index = 5, Desc = "QuestIds")]
        public short[] QuestIds { get { return Get<short[]>(5); } }

        [Data(Index = 6, Desc = "Reward")]
        public ItemIdCount[] Reward { get { return Get<ItemIdCount[]>(6); } }
    }

    public class QuestGRSI : QuestRowBase
    {
        /// <summary>
        /// Only QuestGRSI reads column 7; QuestItemsGRSI rows use just the shared columns 0 to 6.
        /// </summary>
        [Data(Index = 7, Desc = "Action")]
        public QuestAction Action { get { return Get<QuestAction>(7); } }
    }

    public class QuestItemsGRSI : QuestRowBase
    {
    }

    public class QuestGSI : ShortKeyGSI<QuestGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.Quests; }
        }
    }

    public class QuestItemsGSI : ShortKeyGSI<QuestItemsGRSI>
    {
        public override byte GridKey
        {
            get { return (byte)StorageKeyType.QuestItems; }
        }
    }
}
