using ActionLib.Engine.Renderers;
using Melrelix.Location.Elements;
using Melrelix.Physics.Joints;

namespace Melrelix.Location
{
    /// <summary>
    /// The lamp every level has: a character that touches it wins. It hangs on a rope from a
    /// ceiling body; the rope is drawn by ropeRenderer.
    /// </summary>
    public class LampEntity : PhysicsEntity
    {
        public PhysicsRopeJoint rope;

        /// <summary>
        /// Holds the top of the rope; removed when the level is won.
        /// </summary>
        public PhysicsEntity ceiling;

        /// <summary>
        /// A fixture drawn at the top of the rope, if the lamp has one.
        /// </summary>
        public SpriteRenderer ceilingRenderer;

        public DisplayObjectRenderer ropeRenderer;
    }
}
