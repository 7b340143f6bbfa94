using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics.Joints
{
    /// <summary>
    /// Hangs body B from body A at the distance between them when made, pivoting at both body
    /// origins.
    /// </summary>
    public class PhysicsRopeJoint : PhysicsJoint
    {
        public PhysicsRopeJoint(PhysicsWorld world, PhysicsBody bodyA, PhysicsBody bodyB) : base(world)
        {
            physicsJoint = new DistanceJoint(bodyA.boxBody, bodyB.boxBody, Vector2.Zero, Vector2.Zero);
        }

        /// <summary>
        /// The joint holding body B, the end of the rope.
        /// </summary>
        public DistanceJoint lastJoint
        {
            get { return (DistanceJoint)physicsJoint; }
        }

        /// <summary>
        /// False once the rope was taken out of the world, with its top body or on its own.
        /// </summary>
        public bool isHolding
        {
            get { return world.boxWorld.JointList.Contains(physicsJoint); }
        }
    }
}
