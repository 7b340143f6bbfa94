/*
 * Wraps a Farseer DistanceJoint and converts its anchors and length between game units and Farseer
 * units through the world.
 */
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics.Joints {
	class PhysicsDistanceJoint : PhysicsJoint{

		public DistanceJoint boxJoint {
			get { return (DistanceJoint)physicsJoint; }
		}

		public PhysicsDistanceJoint(PhysicsWorld world, PhysicsBody bodyA, PhysicsBody bodyB, Vector2 anchorA, Vector2 anchorB) : base(world) {
			// The joint is only built here; PhysicsJoint.onInitialize adds it to the world.
			physicsJoint = new DistanceJoint(bodyA.boxBody, bodyB.boxBody, world.toBoxVector(anchorA), world.toBoxVector(anchorB));
		}

		/// <summary>
		/// Frequency is in hertz, which no length unit conversion touches.
		/// </summary>
		public float frequency {
			get {
				return boxJoint.Frequency;
			}

			set {
				boxJoint.Frequency = value;
			}
		}

		public float length {
			get {
				// Converted both ways so callers work in game units only.
				return world.fromBoxUnit(boxJoint.Length);
			}

			set {
				boxJoint.Length = world.toBoxUnit(value);
			}
		}
	}
}
