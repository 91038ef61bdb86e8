/*
 * Bit flags for a friendship's state, which can be combined into one value; bit 0 is unused, so
 * the lowest flag is 2.
 */
using System;
using UnityEngine;

namespace Common.Enums
{
    [Flags]
    public enum FriendStatusType
    {
        Reguest = 1 << 1,
        From = 1 << 2,
        To = 1 << 3,
        Accepted = 1 << 4,
        Declined = 1 << 5,
        /// <summary>
        /// ReguestFrom is 2|4 = 6, and ReguestTo on the next line is 2|8 = 10.
        /// </summary>
        ReguestFrom = 1 << 1 | 1 << 2,
        ReguestTo =  1 << 1 | 1 << 3
    }
}
