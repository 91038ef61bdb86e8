/*
 * Byte-backed item actions for quests: None is 0, Collect is 1 and Spend is 2.
 */
using System;

namespace Common.Enums
{
    [Serializable]
    public enum QuestActionWithItems : byte
    {
        None,
        Collect,
        Spend
    }
}
