/*
 * Byte-backed statistic categories: Professional is 0 and Amateurish is 1.
 */
using UnityEngine;

namespace Common.Enums
{
    public enum StatisticType : byte
    {
        Professional = 0,
        Amateurish = 1
    }
}
