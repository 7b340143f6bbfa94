/*
 * Wraps a Farseer FixedMouseJoint on one body and converts the anchor and max force between game
 * units and Farseer units.
 */
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics.Joints{
	class PhysicsMouseJoint : PhysicsJoint{
		
		public FixedMouseJoint boxJoint {
			get { return (FixedMouseJoint)physicsJoint; }
		}

		public PhysicsMouseJoint(PhysicsWorld world, PhysicsBody body, Vector2 anchor) : base(world) {
			physicsJoint = new FixedMouseJoint(body.boxBody, world.toBoxVector(anchor));
		}

		public float maxForce {
			get {
				return world.fromBoxUnit(boxJoint.MaxForce);
			}

			set {
				// Max force goes through the same unit conversion the world uses for lengths.
				boxJoint.MaxForce = world.toBoxUnit(value);
			}
		}
	}
}
