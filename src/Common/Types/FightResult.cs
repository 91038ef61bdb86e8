/*
 * Serializable fight outcomes: RedWinner is 0, BlueWinner is 1 and Tie is 2.
 */
using System;

namespace Common.Types
{
    [Serializable]
    public enum FightResult
    {
        RedWinner,

        BlueWinner,

        Tie
    }
}
