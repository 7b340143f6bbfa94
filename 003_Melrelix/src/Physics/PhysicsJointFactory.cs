/*
 * Builds Farseer joints between two wrapped physics bodies, dividing the anchors it is given in
 * game units by the world scale before passing them to JointFactory. All methods are static and
 * return nothing, so a created joint is reachable only through the Farseer world.
 */
using Microsoft.Xna.Framework;
using FarseerPhysics.Factories;

namespace Melrelix.Physics
{
    class PhysicsJointFactory
    {
        public PhysicsJointFactory()
        {
        }

        /// <summary>
        /// Only the anchor on body2 comes from the caller. The anchor on body1 is derived from it,
        /// so both ends of the weld start at the same world position.
        /// </summary>
        public static void createWeldJoint(PhysicsWorld world, PhysicsBody body1, PhysicsBody body2, Vector2 localAnchorB)
        {
            localAnchorB = world.toBoxVector(localAnchorB);
            Vector2 localAnchorA = world.toBoxVector(localAnchorB);

            // Maps body2's local anchor into world space and then into body1's local frame. Both
            // anchors then name one world point, so the weld holds the bodies in their current
            // relative pose.
            localAnchorA = body1.boxBody.GetLocalPoint(body2.boxBody.GetWorldPoint(localAnchorB));
            JointFactory.CreateWeldJoint(world.boxWorld, body1.boxBody, body2.boxBody, localAnchorA, localAnchorB, false);
        }

        /// <summary>
        /// Uses a single anchor, given in game units and converted to physics units, for the hinge.
        /// </summary>
        public static void createRevoluteJoint(PhysicsWorld world, PhysicsBody body1, PhysicsBody body2, Vector2 anchor)
        {
            JointFactory.CreateRevoluteJoint(world.boxWorld, body1.boxBody, body2.boxBody, world.toBoxVector(anchor));
        }

        /// <summary>
        /// Converts each anchor separately. Callers must give both anchors in the same game units
        /// that toBoxVector expects.
        /// </summary>
        public static void createPrismaticJoint(PhysicsWorld world, PhysicsBody body1, PhysicsBody body2, Vector2 anchorA, Vector2 anchorB)
        {
            JointFactory.CreatePrismaticJoint(world.boxWorld, body1.boxBody, body2.boxBody, world.toBoxVector(anchorA), world.toBoxVector(anchorB), false);
        }

        public static void createDistanceJoint(PhysicsWorld world, PhysicsBody body1, PhysicsBody body2, Vector2 anchorA, Vector2 anchorB)
        {
            JointFactory.CreateDistanceJoint(world.boxWorld, body1.boxBody, body2.boxBody, world.toBoxVector(anchorA), world.toBoxVector(anchorB), false);
        }
    }
}
