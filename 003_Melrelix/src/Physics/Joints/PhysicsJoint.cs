/*
 * Base component for game joints. A subclass constructor builds the Farseer joint into
 * physicsJoint. The component lifecycle then adds that joint to boxWorld on initialize and removes
 * it on dispose. Accessors convert anchors and reaction force from Farseer units and map the
 * bodies back to PhysicsBody through UserData.
 */
using System;
using System.Linq;
using ActionLib.Engine.Core;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics.Joints {
	public class PhysicsJoint : Component {
		protected PhysicsWorld world;

		protected Joint physicsJoint;

		protected PhysicsJoint(PhysicsWorld world) {
			this.world = world;
		}

		public Vector2 worldAnchorA {
			get {
				return world.fromBoxVector(physicsJoint.WorldAnchorA);
			}
		}

		public Vector2 worldAnchorB {
			get {
				return world.fromBoxVector(physicsJoint.WorldAnchorB);
			}
			// Only anchor B can be set, and the new value is converted into Farseer units.
			set {
				physicsJoint.WorldAnchorB = world.toBoxVector(value);
			}
		}

		public PhysicsBody bodyA {
			get {
				return (PhysicsBody)physicsJoint.BodyA.UserData;
			}
		}

		public PhysicsBody bodyB {
			get {
				return (PhysicsBody)physicsJoint.BodyB.UserData;
			}
		}

		public Vector2 reactionForce {
			get {
				// Passing 1 as the inverse time step returns the solver's stored impulse unscaled,
				// which is then converted like a position.
				return world.fromBoxVector(physicsJoint.GetReactionForce(1));
			}
		}

		public Joint baseBoxJoint {
			get { return physicsJoint; }
		}

		protected override void onInitialize() {
			// Adding is skipped when the joint is already in the world's list, so it is never
			// added twice.
			if (!world.boxWorld.JointList.Contains(physicsJoint)) {
				world.boxWorld.AddJoint(physicsJoint);
			}
		}

		protected override void onDispose() {
			world.boxWorld.RemoveJoint(physicsJoint);
		}
	}
}
