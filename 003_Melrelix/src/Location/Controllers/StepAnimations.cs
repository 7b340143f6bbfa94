namespace Melrelix.Location.Controllers
{
    /// <summary>
    /// Step sequences for StepAnimatorBase, one entry per frame: 1 is light on, 0 light off.
    /// </summary>
    public static class StepAnimations
    {
        /// <summary>
        /// A flicker that ends lit, since the last step stays.
        /// </summary>
        public static readonly int[] turnOnLamp =
        {
            0, 0, 0, 1, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 1, 1, 1, 0, 0, 1, 1, 1, 1, 0, 1, 1, 1, 1, 1, 1
        };
    }
}
