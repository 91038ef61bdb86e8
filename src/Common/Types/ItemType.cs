/*
 * Byte-backed item categories numbered 1 to 4; zero names no category.
 */
using System;

namespace Common.Types
{
    [Serializable]
    public enum ItemType : byte
    {
        Currency = 1,
        Regenerating = 2,
        Stash = 3,
        Members = 4
    }
}
