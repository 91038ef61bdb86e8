using System;
using System.Collections.Generic;
using System.Linq;

namespace Zadzen.Extentions
{
    public static class EnumExt
    {
        // Every value of the enum T.
        public static IEnumerable<T> Elements<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
