namespace ActionLib.Profiler
{
    /// <summary>
    /// Reports the average of the values added during the interval.
    /// </summary>
    public class AvgProfileUnit : ProfileUnit
    {
        private double _sum;
        private int _count;

        public void addValue(double value)
        {
            _sum += value;
            _count++;
        }

        internal override double takeValue()
        {
            double result = _count == 0 ? 0 : _sum / _count;
            _sum = 0;
            _count = 0;
            return result;
        }
    }
}
