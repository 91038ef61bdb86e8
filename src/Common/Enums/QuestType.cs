/*
 * Byte-backed quest kinds, implicitly numbered from None at 0 to Daily at 3.
 */
using System;

namespace Common.Enums
{
    [Serializable]
    public enum QuestType : byte
    {
        None,
        OneTime,
        Achivement,
        Daily
    }
}
