using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Melrelix.Location.Input
{
    /// <summary>
    /// The location's single-touch input, fed one state per engine frame by the input wrapper and
    /// handed to listeners by priority, lowest first.
    /// </summary>
    public class LocInput
    {
        /// <summary>
        /// The priority of the main touch listener, the last one to get a touch.
        /// </summary>
        public const int TOUCH = 40;

        private const int NO_TOUCH = -1;

        private readonly SortedList<int, LocInputListener> _listeners = new SortedList<int, LocInputListener>();
        private int _touchId = NO_TOUCH;
        private Vector2 _touchPosition;

        /// <summary>
        /// The same priority always gives the same listener.
        /// </summary>
        public LocInputListener getListener(int priority)
        {
            LocInputListener listener;
            if (!_listeners.TryGetValue(priority, out listener))
            {
                listener = new LocInputListener { touchPosition = _touchPosition, isTouched = _touchId != NO_TOUCH };
                _listeners.Add(priority, listener);
            }
            return listener;
        }

        /// <summary>
        /// Null means no finger is down. A new touch id ends the previous touch and begins a new one.
        /// </summary>
        public void applyState(LocInputState? state)
        {
            if (_touchId != NO_TOUCH && (state == null || state.Value.id != _touchId))
            {
                dispatchTouch(false);
            }

            if (state == null)
            {
                return;
            }

            _touchPosition = state.Value.touchPosition;
            foreach (var listener in _listeners.Values)
            {
                listener.touchPosition = _touchPosition;
            }

            if (_touchId == NO_TOUCH)
            {
                _touchId = state.Value.id;
                dispatchTouch(true);
            }
        }

        /// <summary>
        /// Handlers may add listeners, so the walk goes over a copy.
        /// </summary>
        private void dispatchTouch(bool begin)
        {
            var listeners = _listeners.Values.ToList();
            var touch = new TouchLocation(_touchId, begin ? TouchLocationState.Pressed : TouchLocationState.Released, _touchPosition);
            if (!begin)
            {
                _touchId = NO_TOUCH;
            }

            foreach (var listener in listeners)
            {
                listener.isTouched = begin;
            }

            foreach (var listener in listeners)
            {
                if (!begin)
                {
                    listener.dispatchTouchEnd(touch);
                    continue;
                }

                listener.swallow = false;
                listener.dispatchTouchBegin(touch);
                if (listener.swallow)
                {
                    break;
                }
            }
        }
    }
}
