/*
 * Lets a bool take part in tweens by holding it in slot 0 of the value arrays.
 */
using System;

namespace ActionLib.Motion.Properties
{
    public class BooleanProperty<TTarget> : AbstractTweenProperty<TTarget, bool> where TTarget : class
    {
        #region Constructor

        public BooleanProperty(Func<TTarget, bool> getter, Action<TTarget, bool> setter)
            : base(getter, setter)
        {
        }

        #endregion

        #region Implementation

        public override void writeValue(float[] array, bool value)
        {
            // true is stored as 0 and false as 1; readValue treats only 0 as true, so any other
            // value reads as false.
            array[0] = value ? 0 : 1;
        }

        public override bool readValue(float[] array)
        {
            return array[0] == 0;
        }

        public override bool interpolate(float[] start, float[] end, float t)
        {
            // Keeps the start value until the tween ends, then takes the end value.
            return readValue(t < 1 ? start : end);
        }

        #endregion
    }
}
