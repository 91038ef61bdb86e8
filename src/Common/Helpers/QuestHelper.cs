/*
 * Finds quests across two storage grids that both yield IQuest rows. QuestGSI is searched first
 * and QuestItemsGSI second. QuestIds merges the key sets of both grids.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Storage;

namespace Common.Helpers
{
    public static class QuestHelper
    {
        /// <summary>
        /// An ID present in both grids resolves to the QuestGSI row. An unknown ID gives null.
        /// </summary>
        public static IQuest GetQuest(short storageQuestId)
        {
            var  questGs = Storage.GetGrid<QuestGSI>();

            if (questGs.Keys.Contains(storageQuestId))
            {
                return questGs.Get(storageQuestId);
            }

            var questItemsGs = Storage.GetGrid<QuestItemsGSI>();

            if (questItemsGs.Keys.Contains(storageQuestId))
            {
                return questItemsGs.Get(storageQuestId);
            }
            return null;
        }
        public static IEnumerable<short> QuestIds()
        {
            var questGsiKeys = Storage.GetGrid<QuestGSI>().Keys;
            var questItemsKeys = Storage.GetGrid<QuestItemsGSI>().Keys;
            // Union is deferred and removes duplicates, so an ID in both grids is listed once.
            return questGsiKeys.Union(questItemsKeys);

        }
    }
}
