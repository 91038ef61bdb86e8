/*
 * Byte-backed, serializable quest actions, implicitly numbered from None at 0 through
 * ReturnHotStreak at 14.
 */
using System;

namespace Common.Enums
{
    [Serializable]
    public enum QuestAction : byte
    {
        None,
        RecruitFigher,
        PlaceItem,
        BuyItem,
        RecruitTrainer,
        TrainFighter,
        WinFight,
        WelcomeBack,
        RecruitFreeTrainer,
        BuyFreeItem,
        BuyGym,
        CollectPopularity,
        CollectMembers,
        AddFriend,
        ReturnHotStreak,

        /// <summary>
        /// Pinned at 250, so adding members before it does not change its stored byte value.
        /// </summary>
        VisitAchievments = 250
    }
}
