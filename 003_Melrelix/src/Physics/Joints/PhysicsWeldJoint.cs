using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics.Joints
{
    /// <summary>
    /// Holds two bodies in their present relative place and angle.
    /// </summary>
    public class PhysicsWeldJoint : PhysicsJoint
    {
        public WeldJoint boxJoint
        {
            get { return (WeldJoint)physicsJoint; }
        }

        /// <summary>
        /// Welds at body B's centre of mass.
        /// </summary>
        public PhysicsWeldJoint(PhysicsWorld world, PhysicsBody bodyA, PhysicsBody bodyB) : this(world, bodyA, bodyB, bodyB.worldCenter)
        {
        }

        public PhysicsWeldJoint(PhysicsWorld world, PhysicsBody bodyA, PhysicsBody bodyB, Vector2 worldAnchor) : this(world, bodyA, bodyB, worldAnchor, worldAnchor)
        {
        }

        /// <summary>
        /// The anchors are world points in pixels.
        /// </summary>
        public PhysicsWeldJoint(PhysicsWorld world, PhysicsBody bodyA, PhysicsBody bodyB, Vector2 worldAnchorA, Vector2 worldAnchorB) : base(world)
        {
            physicsJoint = new WeldJoint(bodyA.boxBody, bodyB.boxBody, world.toBoxVector(worldAnchorA), world.toBoxVector(worldAnchorB), true);
        }

        public bool collideConnected
        {
            set { boxJoint.CollideConnected = value; }
        }
    }
}
