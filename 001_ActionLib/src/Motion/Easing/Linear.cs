namespace ActionLib.Motion.Easing
{
    public class Linear
    {
        /// <summary>
        /// Constant speed: k maps onto itself.
        /// </summary>
        public static EasyFunction easeNone = (k) =>
        {
            return k;
        };
    }
}
