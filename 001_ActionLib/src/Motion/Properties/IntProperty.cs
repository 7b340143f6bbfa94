/*
 * Tweens an int by holding it as a float in slot 0 and rounding back through MathUtil.roundToInt
 * on every read and blend.
 */
using System;
using ActionLib.Common.Utils;

namespace ActionLib.Motion.Properties
{
    public class IntProperty<TTarget> : AbstractTweenProperty<TTarget, int> where TTarget : class
    {
        #region Constructor

        public IntProperty(Func<TTarget, int> getter, Action<TTarget, int> setter)
            : base(getter, setter)
        {
        }

        #endregion

        #region Implementation

        public override void writeValue(float[] array, int value)
        {
            array[0] = value;
        }

        public override int readValue(float[] array)
        {
            return MathUtil.roundToInt(array[0]);
        }

        public override int interpolate(float[] start, float[] end, float t)
        {
            // The blend is done in float first: start 0 and end 10 at t = 0.25 gives 2.5 before
            // roundToInt picks the whole value.
            return MathUtil.roundToInt(start[0] + t * (end[0] - start[0]));
        }

        #endregion
    }
}
