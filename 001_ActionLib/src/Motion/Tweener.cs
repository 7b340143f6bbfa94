using System;
using System.Collections.Generic;
using ActionLib.Motion.Easing;
using ActionLib.Motion.Properties;

namespace ActionLib.Motion
{
    /// <summary>
    /// One segment of a tween: moves the added properties of the target from the values they hold
    /// when the segment starts to the given ones. tween(ms) chains a segment that starts when this
    /// one ends; a segment with no properties is a pure delay. Tweeners come from the TweenManager
    /// pool and go back to it when they end, so keep none after the chain is built.
    /// </summary>
    public class Tweener
    {
        public static readonly EasyFunction defaultEasing = Sine.easeOut;

        private readonly TweenPropertyMap _properties;
        private TweenManager _manager;
        private object _target;
        private int _duration;
        private EasyFunction _easing;
        private Action _completeAction;
        private Action _updateAction;
        private Tweener _next;
        private double _time;
        private bool _isStarted;
        internal bool isRemoved;

        internal Tweener(int capacity)
        {
            _properties = new TweenPropertyMap(capacity);
        }

        internal object target
        {
            get { return _target; }
        }

        internal Tweener next
        {
            get { return _next; }
        }

        internal void init(TweenManager manager, object target)
        {
            _manager = manager;
            _target = target;
            _easing = defaultEasing;
        }

        #region Chain

        public Tweener duration(int ms)
        {
            _duration = ms;
            return this;
        }

        /// <summary>
        /// null selects the default easing.
        /// </summary>
        public Tweener easing(EasyFunction function)
        {
            _easing = function ?? defaultEasing;
            return this;
        }

        public Tweener add<TValue>(ITweenProperty<TValue> property, TValue to)
        {
            TweenDataHolder holder;
            if (!_properties.TryGetValue(property, out holder))
            {
                holder = TweenDataHolder.pool.getObject();
                _properties.Add(property, holder);
            }
            property.writeValue(holder.endValue, to);
            return this;
        }

        public Tweener onComplete(Action action)
        {
            _completeAction += action;
            return this;
        }

        /// <summary>
        /// The action receives the target.
        /// </summary>
        public Tweener onComplete<T>(Action<T> action)
        {
            object target = _target;
            _completeAction += () => action((T)target);
            return this;
        }

        public Tweener onUpdate(Action action)
        {
            _updateAction += action;
            return this;
        }

        /// <summary>
        /// Appends a segment on the same target that starts when this one ends, and returns it.
        /// </summary>
        public Tweener tween(int duration)
        {
            _next = _manager.createTweener(_target).duration(duration);
            return _next;
        }

        public Tweener tween<TTarget, TValue>(int duration, AbstractTweenProperty<TTarget, TValue> property, TValue to,
                                              EasyFunction easing = null)
            where TTarget : class
        {
            return tween(duration).easing(easing).add(property, to);
        }

        #endregion

        #region Running

        /// <summary>
        /// Reads the start values, once, and takes the properties over from older tweens.
        /// </summary>
        internal void start()
        {
            if (_isStarted)
            {
                return;
            }
            _isStarted = true;
            foreach (KeyValuePair<ITweenProperty, TweenDataHolder> pair in _properties)
            {
                pair.Key.getValue(pair.Value.startValue, _target);
            }
            _manager.overwrite(this);
        }

        /// <summary>
        /// Advances the segment; gives the time left over once it has ended, or -1 while it runs.
        /// </summary>
        internal double update(double elapsedMs)
        {
            start();
            _time += elapsedMs;
            // A microsecond of slack absorbs the rounding of frame times that add up to the
            // duration, so 60 frames of 1000 / 60 ms end a 1000 ms segment.
            bool ended = _time >= _duration - 0.001;
            float position = ended ? 1f : (float)_easing(_time / _duration);
            foreach (KeyValuePair<ITweenProperty, TweenDataHolder> pair in _properties)
            {
                pair.Key.interpolate(_target, pair.Value.startValue, pair.Value.endValue, position);
            }
            if (_updateAction != null)
            {
                _updateAction();
            }
            if (!ended)
            {
                return -1;
            }
            if (_completeAction != null)
            {
                _completeAction();
            }
            return Math.Max(_time - _duration, 0);
        }

        /// <summary>
        /// Drops the properties that a newer segment on the same target has taken over; gives true
        /// when none is left of the ones this segment had.
        /// </summary>
        internal bool yieldProperties(Tweener newer)
        {
            if (!_isStarted || _properties.Count == 0)
            {
                return false;
            }
            foreach (ITweenProperty property in newer._properties.Keys)
            {
                TweenDataHolder holder;
                if (_properties.Remove(property, out holder))
                {
                    TweenDataHolder.pool.putObject(holder);
                }
            }
            return _properties.Count == 0;
        }

        /// <summary>
        /// Gives the data holders back and clears the segment for reuse.
        /// </summary>
        internal void reset()
        {
            foreach (TweenDataHolder holder in _properties.Values)
            {
                TweenDataHolder.pool.putObject(holder);
            }
            _properties.Clear();
            _manager = null;
            _target = null;
            _duration = 0;
            _completeAction = null;
            _updateAction = null;
            _next = null;
            _time = 0;
            _isStarted = false;
            isRemoved = false;
        }

        #endregion
    }

    public static class TweenerExt
    {
        /// <summary>
        /// The action receives the target. An extension rather than an overload, so that a
        /// parameterless delegate { } given to onUpdate binds to the Action form alone.
        /// </summary>
        public static Tweener onUpdate(this Tweener tweener, Action<object> action)
        {
            object target = tweener.target;
            return tweener.onUpdate(() => action(target));
        }
    }
}
