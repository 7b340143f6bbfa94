using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics.Joints
{
    /// <summary>
    /// Pins two bodies together at one point they turn about.
    /// </summary>
    public class PhysicsRevoluteJoint : PhysicsJoint
    {
        public RevoluteJoint boxJoint
        {
            get { return (RevoluteJoint)physicsJoint; }
        }

        /// <summary>
        /// The anchors are body-local points in pixels.
        /// </summary>
        public PhysicsRevoluteJoint(PhysicsWorld world, PhysicsBody bodyA, PhysicsBody bodyB, Vector2 localAnchorA, Vector2 localAnchorB) : base(world)
        {
            physicsJoint = new RevoluteJoint(bodyA.boxBody, bodyB.boxBody, world.toBoxVector(localAnchorA), world.toBoxVector(localAnchorB));
        }

        public bool motorEnabled
        {
            set { boxJoint.MotorEnabled = value; }
        }

        /// <summary>
        /// Speed and torque go through the unit conversion like the other joint settings.
        /// </summary>
        public float motorSpeed
        {
            set { boxJoint.MotorSpeed = world.toBoxUnit(value); }
        }

        public float maxMotorTorque
        {
            set { boxJoint.MaxMotorTorque = world.toBoxUnit(value); }
        }
    }
}
