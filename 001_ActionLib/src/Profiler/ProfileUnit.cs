namespace ActionLib.Profiler
{
    /// <summary>
    /// One named value the profiler reports each interval.
    /// </summary>
    public abstract class ProfileUnit
    {
        public string name { get; internal set; }

        /// <summary>
        /// Returns the value for the interval that ends and starts the next one.
        /// </summary>
        internal abstract double takeValue();
    }
}
