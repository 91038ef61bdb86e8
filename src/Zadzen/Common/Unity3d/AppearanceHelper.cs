using System.Collections.Generic;
using Common.Enums;

namespace Zadzen.Common.Unity3d
{
    public static class AppearanceHelper
    {
        // Packs a fighter's appearance into one int: 6 bits per part, part n at bits 6n..6n+5.
        public static int Serialize(Dictionary<AppearanceTypes, byte> appearance)
        {
            int packed = 0;
            foreach (KeyValuePair<AppearanceTypes, byte> part in appearance)
            {
                packed |= (part.Value & 0x3F) << (6 * (byte)part.Key);
            }
            return packed;
        }
    }
}
