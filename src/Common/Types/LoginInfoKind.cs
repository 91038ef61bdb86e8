/*
 * Byte-backed login methods, with Guest as the 0 default.
 */
using System;

namespace Common.Types
{
    [Serializable]
    public enum LoginInfoKind : byte
    {
        Guest = 0,
        Facebook = 1,
        GooglePlay = 2,
        IosCircle = 3
    }
}
