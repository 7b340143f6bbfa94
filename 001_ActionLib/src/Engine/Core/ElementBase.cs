namespace ActionLib.Engine.Core
{
    /// <summary>
    /// Anything an engine tree holds.
    /// </summary>
    public abstract class ElementBase
    {
        /// <summary>
        /// Detaches from the owner and disposes; does nothing when not attached.
        /// </summary>
        public abstract void removeSelf();
    }
}
