/*
 * Quintic easing curves that map progress k from 0 to 1 onto 0 to 1: easeIn is k^5, easeOut
 * mirrors it and easeInOut joins the two halves.
 */
namespace ActionLib.Motion.Easing
{
    public class Quint
    {
        #region Fields

        public static EasyFunction easeIn = (k) =>
        {
            return (double)(k * k * k * k * k);
        };

        public static EasyFunction easeInOut = (k) =>
        {
            double n;
            // Doubling k splits the curve at 0.5. For example, k = 0.75 gives d = -0.5, so n = 0.5
            // * (2 - 0.03125) = 0.984375.
            if ((k = k * 2) < 1)
                n = 0.5 * k * k * k * k * k;
            else {
                double b = (double)0.5;
                double d = (double)(k - 2);
                k = d;
                n = b * (d * k * k * k * k + 2);
            }
            return n;
        };

        public static EasyFunction easeOut = (k) =>
        {
            double c = (double)(k - 1);
            k = c;
            double n = (double)(c * k * k * k * k + 1);
            return n;
        };

        #endregion
    }
}
