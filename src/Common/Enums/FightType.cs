/*
 * Fight modes with no explicit values, so they number from QuickFight as 0 to CompetitiveGymVsGym
 * as 4.
 */
using UnityEngine;

namespace Common.Enums
{
    public enum FightType
    {
       QuickFight, Campaign, GymVsGym, CompetitiveFighterVsFighter, CompetitiveGymVsGym
    }
}
