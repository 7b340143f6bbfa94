/*
 * Wraps a Farseer prismatic joint so callers work in pixels: the constructor converts both
 * anchors, and the limit, translation, motor speed and maximum force properties convert through
 * world.toBoxUnit or fromBoxUnit on every access. The axis is passed unconverted since it is only
 * a direction. The motor properties are write-only.
 */
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics.Joints
{
    /// <summary>
    /// Lets body B slide along an axis of body A; translations and limits are in pixels.
    /// </summary>
    public class PhysicsPrismaticJoint : PhysicsJoint
    {
        /// <summary>
        /// The cast holds because the constructor always stores a PrismaticJoint in physicsJoint.
        /// </summary>
        public PrismaticJoint boxJoint
        {
            get { return (PrismaticJoint)physicsJoint; }
        }

        /// <summary>
        /// The anchors are body-local pixels unless useWorldCoordinates; the axis is a unit
        /// direction.
        /// </summary>
        public PhysicsPrismaticJoint(PhysicsWorld world, PhysicsBody bodyA, PhysicsBody bodyB, Vector2 anchorA, Vector2 anchorB, Vector2 axis, bool useWorldCoordinates) : base(world)
        {
            physicsJoint = new PrismaticJoint(bodyA.boxBody, bodyB.boxBody, world.toBoxVector(anchorA), world.toBoxVector(anchorB), axis, useWorldCoordinates);
        }

        public bool limitEnabled
        {
            get { return boxJoint.LimitEnabled; }
            set { boxJoint.LimitEnabled = value; }
        }

        /// <summary>
        /// Limits are translations of body B along the axis, given in pixels and stored in box
        /// units.
        /// </summary>
        public float lowerLimit
        {
            get { return world.fromBoxUnit(boxJoint.LowerLimit); }
            set { boxJoint.LowerLimit = world.toBoxUnit(value); }
        }

        public float upperLimit
        {
            get { return world.fromBoxUnit(boxJoint.UpperLimit); }
            set { boxJoint.UpperLimit = world.toBoxUnit(value); }
        }

        /// <summary>
        /// The current offset of body B along the axis, in pixels.
        /// </summary>
        public float jointTranslation
        {
            get { return world.fromBoxUnit(boxJoint.JointTranslation); }
        }

        public bool motorEnabled
        {
            set { boxJoint.MotorEnabled = value; }
        }

        /// <summary>
        /// Speed and force go through the same length conversion as the limits.
        /// </summary>
        public float motorSpeed
        {
            set { boxJoint.MotorSpeed = world.toBoxUnit(value); }
        }

        public float maxMotorForce
        {
            set { boxJoint.MaxMotorForce = world.toBoxUnit(value); }
        }
    }
}
