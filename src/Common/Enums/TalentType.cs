/*
 * Talent tiers; common_passive is 5, which is out of declaration order after common at 1.
 */
using UnityEngine;

namespace Common.Enums
{
    public enum TalentType
    {
       common = 1, common_passive = 5, rare = 2, epic = 3, legendary = 4
    }
}
