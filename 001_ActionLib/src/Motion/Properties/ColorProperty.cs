/*
 * Tweens an XNA Color as four float slots, R, G, B and A in that order, each holding a channel
 * value from 0 to 255.
 */
using System;
using Microsoft.Xna.Framework;

namespace ActionLib.Motion.Properties
{
    public class ColorProperty<TTarget>
        : AbstractTweenProperty<TTarget, Color> where TTarget : class
    {
        #region Constructor

        public ColorProperty(Func<TTarget, Color> getter, Action<TTarget, Color> setter)
            : base(getter, setter)
        {
        }

        #endregion

        #region Implementation

        public override void writeValue(float[] array, Color value)
        {
            array[0] = value.R;
            array[1] = value.G;
            array[2] = value.B;
            array[3] = value.A;
        }

        public override Color readValue(float[] array)
        {
            // Slots are rounded back to whole channel values before the Color is built.
            return new Color((int)Math.Round(array[0]), (int)Math.Round(array[1]), (int)Math.Round(array[2]),
                             (int)Math.Round(array[3]));
        }

        public override Color interpolate(float[] start, float[] end, float t)
        {
            var R = start[0] + t * (end[0] - start[0]);
            var G = start[1] + t * (end[1] - start[1]);
            var B = start[2] + t * (end[2] - start[2]);
            var A = start[3] + t * (end[3] - start[3]);
            // Channels are blended separately and rounded with Math.Round, which rounds halves to
            // even: R going from 0 to 255 at t = 0.5 gives 127.5, which rounds to 128.
            return new Color((int)Math.Round(R), (int)Math.Round(G), (int)Math.Round(B), (int)Math.Round(A));
        }

        #endregion
    }
}
