/*
 * Turns a joint break into a game event. On initialize it sets the Farseer joint's Breakpoint to
 * the threshold and subscribes to Broke, so overThresholdEvent fires once the reaction force
 * exceeds that value; onDispose unsubscribes.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Engine.Core;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;

namespace Melrelix.Physics.Joints{
	class JointReactionForceHandler : Component {
		public event Action overThresholdEvent;

		readonly int _thresholdForce;
		readonly PhysicsJoint _joint;

		/// <summary>
		/// Set once the joint breaks.
		/// </summary>
		public bool isOverThreshold { get; private set; }

		public JointReactionForceHandler(int thresholdForce, PhysicsJoint joint) {
			_thresholdForce = thresholdForce;
			_joint = joint;
		}

		protected override void onInitialize() {
			// The threshold is assigned as a raw Farseer force, without the world's unit
			// conversion.
			_joint.baseBoxJoint.Breakpoint = _thresholdForce;
			_joint.baseBoxJoint.Broke += onJointBroke;
		}

		protected override void onDispose() {
			_joint.baseBoxJoint.Broke -= onJointBroke;
		}

		void onJointBroke(Joint joint, float f) {
			isOverThreshold = true;
			EventUtil.dispatch(overThresholdEvent);
		}
	}
}
