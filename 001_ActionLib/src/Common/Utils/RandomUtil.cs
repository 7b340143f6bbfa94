/*
 * Small helpers over Random.Shared, which ArrayUtil, ListUtil and WeightPool also draw from
 * through random.
 */
using System;

namespace ActionLib.Common.Utils
{
    public static class RandomUtil
    {
        internal static readonly Random random = Random.Shared;

        public static bool randomBool()
        {
            return random.Next(2) == 0;
        }

        /// <summary>
        /// Both bounds are included: randomInt(0, 2) gives 0, 1 or 2.
        /// </summary>
        public static int randomInt(int min, int max)
        {
            // Next excludes its upper bound, hence max + 1.
            return random.Next(min, max + 1);
        }

        public static float randomFloat(double min, double max)
        {
            // NextDouble lies in [0, 1), so the value runs from min toward max before the float
            // cast.
            return (float)(min + random.NextDouble() * (max - min));
        }
    }
}
