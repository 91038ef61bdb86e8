using System.Collections.Generic;

namespace Zadzen.Extentions
{
    public static class CollectionExt
    {
        // One element of the list, picked at random.
        public static T RandomElement<T>(this IList<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
