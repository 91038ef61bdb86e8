/*
 * Read-only contract for a quest definition: its type, its name and description with translation
 * dictionaries, its action count, navigation values, related quest ids and item rewards.
 */
using Common.Enums;
using Common.Types;

namespace Common.Models.StorageModels.GridStorageItems
{
    public interface IQuest
    {
        int ActionCount { get; }
        string Description { get; }
        System.Collections.Generic.Dictionary<string, string> DescriptionTranslate { get; }
        string Name { get; }
        System.Collections.Generic.Dictionary<string, string> NameTranslate { get; }
        short[] NavigationValues { get; }
        short[] QuestIds { get; }
        ItemIdCount[] Reward { get; }
        QuestType Type { get; }
    }
}
