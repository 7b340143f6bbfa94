/*
 * Tweens a single float stored in slot 0, blending linearly between start and end.
 */
using System;

namespace ActionLib.Motion.Properties
{
    public class FloatProperty<TTarget> : AbstractTweenProperty<TTarget, float> where TTarget : class
    {
        #region Constructor

        public FloatProperty(Func<TTarget, float> getter, Action<TTarget, float> setter)
            : base(getter, setter)
        {
        }

        #endregion

        #region Implementation

        public override void writeValue(float[] array, float value)
        {
            array[0] = value;
        }

        public override float readValue(float[] array)
        {
            return array[0];
        }

        public override float interpolate(float[] start, float[] end, float t)
        {
            // Linear blend: start 10 and end 20 at t = 0.25 gives 10 + 0.25 * 10 = 12.5. A t
            // outside 0 to 1 extrapolates past the endpoints.
            return start[0] + t * (end[0] - start[0]);
        }

        #endregion
    }
}
