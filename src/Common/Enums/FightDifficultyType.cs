/*
 * Ranks how hard a fight is, from Friendly at 1 up to Impossible at 5.
 */
using UnityEngine;

namespace Common.Enums
{
    public enum FightDifficultyType
    {
        Friendly = 1,
        Equal = 2,
        Challenging = 3,
        VeryStrong = 4,
        Impossible = 5
    }
}
