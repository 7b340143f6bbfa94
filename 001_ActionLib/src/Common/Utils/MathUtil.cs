using System;

namespace ActionLib.Common.Utils
{
    public static class MathUtil
    {
        /// <summary>
        /// Halves round up: 2.5 gives 3 and -2.5 gives -2.
        /// </summary>
        public static int roundToInt(double value)
        {
            return (int)Math.Floor(value + 0.5);
        }

        public static double distance(double x1, double y1, double x2, double y2)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The signed shortest turn from one angle to another, in (-PI, PI].
        /// </summary>
        public static double angleDiff(double from, double to)
        {
            double diff = Math.IEEERemainder(to - from, 2 * Math.PI);
            return diff <= -Math.PI ? diff + 2 * Math.PI : diff;
        }

        /// <summary>
        /// Both bounds are included.
        /// </summary>
        public static bool between(float value, float min, float max)
        {
            return value >= min && value <= max;
        }

        public static float claimFloat(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }

        public static int claimInt(double value, int min, int max)
        {
            return (int)Math.Clamp(value, min, max);
        }
    }
}
