/*
 * Typed base for tweenable properties that moves a target's value between a getter/setter pair and
 * a flat float array, so a tween can store start and end values and blend them without knowing the
 * value type. Subclasses choose the slot layout in writeValue and readValue and blend slots in the
 * typed interpolate.
 */
using System;

namespace ActionLib.Motion.Properties
{
    public abstract class AbstractTweenProperty<TTarget, TValue> : ITweenProperty<TValue>
        where TTarget : class
    {
        #region Fields

        protected readonly Func<TTarget, TValue> getter;
        protected readonly Action<TTarget, TValue> setter;

        #endregion

        #region Implementation - Abstract

        public abstract void writeValue(float[] array, TValue value);

        public abstract TValue readValue(float[] array);

        public abstract TValue interpolate(float[] start, float[] end, float t);

        #endregion

        #region Constructor

        protected AbstractTweenProperty(Func<TTarget, TValue> getter, Action<TTarget, TValue> setter)
        {
            this.getter = getter;
            this.setter = setter;
        }

        #endregion

        #region Implementation - ITween with default functionality

        /// <summary>
        /// target is cast to TTarget, so a target of another type throws InvalidCastException
        /// before the getter runs.
        /// </summary>
        public virtual void getValue(float[] array, object target)
        {
            writeValue(array, getter.Invoke((TTarget)target));
        }

        public virtual void setValue(object target, float[] array)
        {
            setter.Invoke((TTarget)target, readValue(array));
        }

        public virtual void interpolate(object target, float[] startValue, float[] endValue, float position)
        {
            setter.Invoke((TTarget)target, interpolate(startValue, endValue, position));
        }

        #endregion
    }
}
