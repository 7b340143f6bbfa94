/*
 * Tweens an XNA Vector2 with X in slot 0 and Y in slot 1, blending each component linearly and
 * independently.
 */
using System;
using Microsoft.Xna.Framework;

namespace ActionLib.Motion.Properties
{
    public class VectorProperty<TTarget>
        : AbstractTweenProperty<TTarget, Vector2>
        where TTarget : class
    {
        #region Constructor

        public VectorProperty(Func<TTarget, Vector2> getter, Action<TTarget, Vector2> setter)
            : base(getter, setter)
        {
        }

        #endregion

        #region Implementation

        public override void writeValue(float[] array, Vector2 value)
        {
            array[0] = value.X;
            array[1] = value.Y;
        }

        public override Vector2 readValue(float[] array)
        {
            return new Vector2(array[0], array[1]);
        }

        public override Vector2 interpolate(float[] start, float[] end, float t)
        {
            // Both components use the same t, so the point moves on a straight line: from (0, 0)
            // to (4, 8) at t = 0.5 it is at (2, 4).
            var X = start[0] + t * (end[0] - start[0]);
            var Y = start[1] + t * (end[1] - start[1]);
            return new Vector2(X, Y);
        }

        #endregion
    }
}
