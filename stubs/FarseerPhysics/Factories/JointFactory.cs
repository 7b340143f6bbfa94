// Stand-in for Farseer's FarseerPhysics.Factories.JointFactory: joints made and added to the world.
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Factories
{
    public static class JointFactory
    {
        public static WeldJoint CreateWeldJoint(World world, Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
        {
            var joint = new WeldJoint(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates);
            world.AddJoint(joint);
            return joint;
        }

        public static DistanceJoint CreateDistanceJoint(World world, Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
        {
            var joint = new DistanceJoint(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates);
            world.AddJoint(joint);
            return joint;
        }

        /// <summary>
        /// anchor is in body B's frame; the pin is at that point of the world now.
        /// </summary>
        public static RevoluteJoint CreateRevoluteJoint(World world, Body bodyA, Body bodyB, Vector2 anchor)
        {
            var worldAnchor = bodyB.GetWorldPoint(anchor);
            var joint = new RevoluteJoint(bodyA, bodyB, worldAnchor, worldAnchor, true);
            world.AddJoint(joint);
            return joint;
        }

        /// <summary>
        /// anchor is in body B's frame, or a world point when useWorldCoordinates is set; axis is a
        /// world direction.
        /// </summary>
        public static PrismaticJoint CreatePrismaticJoint(World world, Body bodyA, Body bodyB, Vector2 anchor, Vector2 axis, bool useWorldCoordinates = false)
        {
            var worldAnchor = useWorldCoordinates ? anchor : bodyB.GetWorldPoint(anchor);
            var joint = new PrismaticJoint(bodyA, bodyB, worldAnchor, worldAnchor, axis, true);
            world.AddJoint(joint);
            return joint;
        }
    }
}
