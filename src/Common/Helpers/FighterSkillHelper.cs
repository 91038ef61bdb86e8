/*
 * Turns a skill-point total into a level from the FighterLevels grid, walked in ascending key
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.StorageModels.GridStorageItems;
using Zadzen.Storage;

namespace Common.Helpers
{
    public static class FighterSkillHelper
    {
        /// <summary>The fighter's level: the first level whose skill-point cap the points have not reached.</summary>
        public static byte GetFighterLevel(int skillpoints)
        {
            SortedDictionary<byte, FighterLevelGRSI> levels = Storage.GetGrid<FighterLevelGSI>().Values;
            foreach (KeyValuePair<byte, FighterLevelGRSI> level in levels)
            {
                // With caps 100 and 250 at keys 1 and 2, 99 points give 1, 100 points give 2, and
                // 300 points, past every cap, give the last key.
                if (skillpoints < level.Value.SkillPoints)
                {
                    return level.Key;
                }
            }
            return levels.Keys.Last();
        }
    }
}
