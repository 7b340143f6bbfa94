using System;
using System.Collections.Generic;
using ActionLib.Common.Utils;
using ActionLib.Motion.Properties;

namespace ActionLib.Motion
{
    /// <summary>
    /// Runs tweens as update(elapsedMs) advances it. The shared instance is advanced by the Stage
    /// every frame; other managers by their owner. A segment that starts takes over the same
    /// properties of the target from older tweens of this manager; a tween left with none of its
    /// properties ends without completing.
    /// </summary>
    public class TweenManager
    {
        #region Static fields

        private static readonly List<WeakReference<TweenManager>> _managers = new List<WeakReference<TweenManager>>();
        private static int _propertyCapacity = TweenDataHolder.MAX_VALUES;
        private static readonly ObjectPool<Tweener> _pool = new ObjectPool<Tweener>(() => new Tweener(_propertyCapacity));

        public static readonly TweenManager instance = new TweenManager();

        #endregion

        private readonly List<Tweener> _tweens = new List<Tweener>();
        private bool _isPaused;

        public TweenManager()
        {
            lock (_managers)
            {
                _managers.RemoveAll(reference => !reference.TryGetTarget(out _));
                _managers.Add(new WeakReference<TweenManager>(this));
            }
        }

        #region Static API

        /// <summary>
        /// Fills the pools: tweeners tweeners, each with room for propertiesPerTween properties,
        /// and tweeners * holdersPerTween data holders.
        /// </summary>
        public static void initPool(int tweeners, int propertiesPerTween, int holdersPerTween)
        {
            _propertyCapacity = propertiesPerTween;
            _pool.precacheObjects(tweeners);
            TweenDataHolder.pool.precacheObjects(tweeners * holdersPerTween);
        }

        /// <summary>
        /// Asks every manager.
        /// </summary>
        public static bool hasAnyTweensOf(object target)
        {
            foreach (TweenManager manager in liveManagers())
            {
                if (manager.findTween(target) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the target's tweens from every manager.
        /// </summary>
        public static void removeAllTweensOf(object target)
        {
            foreach (TweenManager manager in liveManagers())
            {
                manager.removeTweensOf(target);
            }
        }

        private static List<TweenManager> liveManagers()
        {
            List<TweenManager> result = new List<TweenManager>();
            lock (_managers)
            {
                foreach (WeakReference<TweenManager> reference in _managers)
                {
                    TweenManager manager;
                    if (reference.TryGetTarget(out manager))
                    {
                        result.Add(manager);
                    }
                }
            }
            return result;
        }

        #endregion

        #region Instance API

        /// <summary>
        /// A tween with no properties yet; it starts at the next update.
        /// </summary>
        public Tweener tween(object target)
        {
            Tweener tweener = createTweener(target);
            _tweens.Add(tweener);
            return tweener;
        }

        /// <summary>
        /// A null easing selects the default one.
        /// </summary>
        public Tweener tween<TTarget, TValue>(TTarget target, int duration, AbstractTweenProperty<TTarget, TValue> property,
                                              TValue to, EasyFunction easing)
            where TTarget : class
        {
            return tween(target).duration(duration).easing(easing).add(property, to);
        }

        public void removeTweensOf(object target)
        {
            foreach (Tweener tweener in _tweens)
            {
                if (tweener.target == target)
                {
                    tweener.isRemoved = true;
                }
            }
        }

        public void removeAllTweens()
        {
            foreach (Tweener tweener in _tweens)
            {
                tweener.isRemoved = true;
            }
        }

        public void pauseAllTweens()
        {
            _isPaused = true;
        }

        public void resumeAllTweens()
        {
            _isPaused = false;
        }

        /// <summary>
        /// Advances every running tween by elapsedMs. Tweens created by callbacks meanwhile start
        /// at the next update.
        /// </summary>
        public void update(double elapsedMs)
        {
            if (_isPaused)
            {
                return;
            }
            // Tweens begun since the last update all start from the values of this moment.
            int count = _tweens.Count;
            for (int i = 0; i < count; i++)
            {
                if (!_tweens[i].isRemoved)
                {
                    _tweens[i].start();
                }
            }
            for (int i = 0; i < count; i++)
            {
                Tweener tweener = _tweens[i];
                double time = elapsedMs;
                while (!tweener.isRemoved && (time = tweener.update(time)) >= 0)
                {
                    Tweener next = tweener.next;
                    if (tweener.isRemoved || next == null)
                    {
                        tweener.isRemoved = true;
                        break;
                    }
                    _tweens[i] = next;
                    tweener.reset();
                    _pool.putObject(tweener);
                    tweener = next;
                }
            }
            // Ended and removed tweens go back to the pool with the segments still chained to them.
            int kept = 0;
            for (int i = 0; i < _tweens.Count; i++)
            {
                Tweener tweener = _tweens[i];
                if (!tweener.isRemoved)
                {
                    _tweens[kept++] = tweener;
                    continue;
                }
                for (Tweener segment = tweener, next; segment != null; segment = next)
                {
                    next = segment.next;
                    segment.reset();
                    _pool.putObject(segment);
                }
            }
            _tweens.RemoveRange(kept, _tweens.Count - kept);
        }

        #endregion

        #region Internal

        internal Tweener createTweener(object target)
        {
            Tweener tweener = _pool.getObject();
            tweener.init(this, target);
            return tweener;
        }

        /// <summary>
        /// Called as a segment starts: older tweens of the same target give up its properties.
        /// </summary>
        internal void overwrite(Tweener tweener)
        {
            foreach (Tweener other in _tweens)
            {
                if (other != tweener && !other.isRemoved && other.target == tweener.target &&
                    other.yieldProperties(tweener))
                {
                    other.isRemoved = true;
                }
            }
        }

        private int findTween(object target)
        {
            for (int i = 0; i < _tweens.Count; i++)
            {
                if (!_tweens[i].isRemoved && _tweens[i].target == target)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion
    }
}
