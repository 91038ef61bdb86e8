/*
 * Ban lengths from Hour at 0 to Year at 4; Forever sits apart at 100.
 */
using System;

namespace Common.Types
{
    [Serializable]
    public enum BanTimePeriodType
    {
        Hour,
        Day,
        Week,
        Month,
        Year,
        Forever = 100
    }
}
