/*
 * Pooled pair of float arrays holding a tween's start and end values in the slot layout a tween
 * property writes.
 */
using ActionLib.Common.Utils;

namespace ActionLib.Motion
{
    public class TweenDataHolder
    {
        #region Static fields

        /// <summary>
        /// Four slots fit the widest shown property, ColorProperty, with its R, G, B and A
        /// channels.
        /// </summary>
        public const int MAX_VALUES = 4;

        public static readonly ObjectPool<TweenDataHolder> pool = new ObjectPool<TweenDataHolder>(
            () =>
            {
                return new TweenDataHolder();
            });

        #endregion

        #region Instance Fields

        public float[] startValue = new float[MAX_VALUES];
        public float[] endValue = new float[MAX_VALUES];

        #endregion

        #region Constructor

        private TweenDataHolder()
        {
        }

        #endregion
    }
}
