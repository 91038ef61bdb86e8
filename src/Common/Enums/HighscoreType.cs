/*
 * Byte-backed, serializable highscore list kinds, starting with TopFighters as 0.
 */
using System;

namespace Common.Enums
{
    [Serializable]
    public enum HighscoreType : byte
    {
        TopFighters = 0,
        TopGyms = 1,
        TopManagers = 2
    }
}
