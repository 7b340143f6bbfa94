using System;
using System.Collections.Generic;

namespace ActionLib.Common.Utils
{
    public static class ListUtil
    {
        /// <summary>
        /// Gives default(T) for an empty list.
        /// </summary>
        public static T getRandomItem<T>(List<T> list)
        {
            return list.Count == 0 ? default(T) : list[RandomUtil.random.Next(list.Count)];
        }

        /// <summary>
        /// Picks among the items that match; item is default(T) and the result false when none does.
        /// </summary>
        public static bool getRandomItem<T>(List<T> list, Func<T, bool> predicate, out T item)
        {
            List<T> matching = list.FindAll(e => predicate(e));
            item = getRandomItem(matching);
            return matching.Count > 0;
        }
    }
}
