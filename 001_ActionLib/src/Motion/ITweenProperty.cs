/*
 * Reads, writes and interpolates a target's property through float arrays; the generic form also
 * packs a typed value into such an array.
 */
namespace ActionLib.Motion
{
    public interface ITweenProperty
    {
        void getValue(float[] array, object target);
        void setValue(object target, float[] array);
        void interpolate(object target, float[] startValue, float[] endValue, float position);
    }

    public interface ITweenProperty<in TValue> : ITweenProperty
    {
        void writeValue(float[] array, TValue value);
    }
}
