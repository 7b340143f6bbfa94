/*
 * Extension methods that start, query and remove tweens. The methods on object use
 * TweenManager.instance or TweenManager's static methods, while the methods on IHasTweenManager
 * forward to that holder's own tweenManager.
 */
using ActionLib.Common.Utils;
using ActionLib.Motion.Properties;

namespace ActionLib.Motion
{
    public static class TweenUtil
    {
        /// <summary>
        /// This extends object, so it is offered on every value. A struct is boxed, and the tween
        /// gets the boxed copy, not the caller's variable.
        /// </summary>
        public static Tweener tweenSelf(this object target)
        {
            return TweenManager.instance.tween(target);
        }

        public static Tweener tweenSelf(this object target, int duration)
        {
            return TweenManager.instance.tween(target).duration(duration);
        }

        /// <summary>
        /// TTarget and TValue are inferred from the target, property and to arguments, so the end
        /// value must match the property's value type.
        /// </summary>
        public static Tweener tweenSelf<TTarget, TValue>(this TTarget target, int duration,
                                                         AbstractTweenProperty<TTarget, TValue> property, TValue to,
                                                         EasyFunction easing = null)
            where TTarget : class
        {
            return TweenManager.instance.tween(target, duration, property, to, easing);
        }

        public static bool hasAnyTweens(this object target)
        {
            return TweenManager.hasAnyTweensOf(target);
        }

        /// <summary>
        /// Unlike removeSelfTweens, this goes through the static TweenManager.removeAllTweensOf
        /// instead of the shared instance. Both methods return target so calls can be chained.
        /// </summary>
        public static object removeAllTweens(this object target)
        {
            TweenManager.removeAllTweensOf(target);
            return target;
        }

        public static object removeSelfTweens(this object target)
        {
            TweenManager.instance.removeTweensOf(target);
            return target;
        }

        #region instance versions

        public static Tweener tween(this IHasTweenManager managerHolder, object target)
        {
            return managerHolder.tweenManager.tween(target);
        }

        public static Tweener tween(this IHasTweenManager managerHolder, object target, int duration)
        {
            return managerHolder.tweenManager.tween(target).duration(duration);
        }

        public static Tweener tween<TTarget, TValue>(this IHasTweenManager managerHolder, TTarget target, int duration,
                                                          AbstractTweenProperty<TTarget, TValue> property, TValue to,
                                                          EasyFunction easing = null)
            where TTarget : class
        {
            return managerHolder.tweenManager.tween(target, duration, property, to, easing);
        }

        public static void removeTweensOf(this IHasTweenManager managerHolder, object target)
        {
            managerHolder.tweenManager.removeTweensOf(target);
        }


        /// <summary>
        /// For an IHasTweenManager receiver, holder.removeAllTweens() binds to this more specific
        /// overload and clears the holder's whole manager, not the tweens that target the holder;
        /// cast to object to get the other overload.
        /// </summary>
        public static void removeAllTweens(this IHasTweenManager managerHolder)
        {
            managerHolder.tweenManager.removeAllTweens();
        }

        public static void pauseAllTweens(this IHasTweenManager managerHolder)
        {
            managerHolder.tweenManager.pauseAllTweens();
        }

        public static void resumeAllTweens(this IHasTweenManager managerHolder)
        {
            managerHolder.tweenManager.resumeAllTweens();
        }

        #endregion
    }
}
