/*
 * Kinds of gym-versus-gym match, numbered 1 to 3; 0 names no kind.
 */
using UnityEngine;

namespace Common.Enums
{
    public enum GymVsGymMatchTypes
    {
        Friend = 1,
        Random = 2,
        Ranfed = 3
    }
}
