/*
 * Quest progress states; InProgress is 1, so Complete is 2 and Rewarded is 3.
 */
using System;

namespace Common.Enums
{
    [Serializable]
    public enum QuestStatus : byte
    {
        InProgress = 1,
        Complete,
        Rewarded
    }
}
