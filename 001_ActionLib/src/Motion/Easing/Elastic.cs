using System;

namespace ActionLib.Motion.Easing
{
    public class Elastic
    {
        /// <summary>
        /// A damped spring past the end value: the swing crosses it oscillations times and dies
        /// away as exp(-damping * k). easeOutWith(7, 10) overshoots by about a quarter, then
        /// settles.
        /// </summary>
        public static EasyFunction easeOutWith(double oscillations, double damping)
        {
            return (k) =>
            {
                return k >= 1 ? 1 : 1 - Math.Exp(-damping * k) * Math.Cos(oscillations * Math.PI * k);
            };
        }
    }
}
