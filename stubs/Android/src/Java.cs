// Stand-in for the Java.Lang and Java.Util members of Mono.Android that the app calls: the base
// object of the Android types, boxed longs and the device locale.

namespace Java.Lang
{
    /// <summary>
    /// Base of every Android object.
    /// </summary>
    public class Object
    {
    }

    public sealed class Long : Object
    {
        readonly long _value;

        public Long(long value)
        {
            _value = value;
        }

        public long LongValue()
        {
            return _value;
        }

        public override string ToString()
        {
            return _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        /// <summary>
        /// The stand-in device's locale; a host or test may set another before the start.
        /// </summary>
        public static Locale Default { get; set; } = new Locale("en");

        public Locale(string language)
        {
            Language = language;
        }

        /// <summary>
        /// The language code alone, without a region.
        /// </summary>
        public string Language { get; }
    }
}
