/*
 * Sine-based easing curves that each map k = 0 to 0 and k = 1 to 1; easeInOut passes 0.5 at k =
 * 0.5.
 */
using System;

namespace ActionLib.Motion.Easing
{
	public class Sine
	{
        #region Fields

        public static EasyFunction easeIn = (k) =>
        {
            return 1 - Math.Cos(k * Math.PI * 0.5);
        };

		public static EasyFunction easeInOut = (k) => 
		{
			return -(Math.Cos(Math.PI * k) - 1) / 2;
		};

		public static EasyFunction easeOut = (k) => {
			return Math.Sin(k * Math.PI * 0.5);
		};

		#endregion
	}
}
