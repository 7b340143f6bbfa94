using System;
using ActionLib.Common.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Melrelix.Location.Input
{
    /// <summary>
    /// One priority level of the location input. Position, touch state and touch ends reach every
    /// listener; a touch begin stops at the first listener whose handler sets swallow.
    /// </summary>
    public class LocInputListener
    {
        public event Action<TouchLocation> touchBeginEvent;
        public event Action<TouchLocation> touchEndEvent;

        /// <summary>
        /// The current touch, or the last one, in location coordinates.
        /// </summary>
        public Vector2 touchPosition { get; internal set; }

        public bool isTouched { get; internal set; }

        /// <summary>
        /// Set by a touch begin handler to keep the touch from the listeners after this one.
        /// </summary>
        public bool swallow { get; set; }

        internal void dispatchTouchBegin(TouchLocation touch)
        {
            EventUtil.dispatch(touchBeginEvent, touch);
        }

        internal void dispatchTouchEnd(TouchLocation touch)
        {
            EventUtil.dispatch(touchEndEvent, touch);
        }
    }
}
