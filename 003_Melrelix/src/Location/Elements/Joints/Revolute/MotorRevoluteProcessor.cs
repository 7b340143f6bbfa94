/*
 * Builds a revolute joint through RevoluteProcessor, then turns on its motor with a direction set
 * by f. It adds MotorRevoluteState, which plays a twisting sound on timer ticks during play
 * whenever the angle changed since the previous update. A StickyEntity body also gets its rotation
 * point set to the joint.
 */
using ActionLib.Engine.Core;
using ActionLib.Engine.Resources;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Sticky;

namespace Melrelix.Location.Elements.Joints.Revolute
{
	class MotorRevoluteProcessor : RevoluteProcessor
	{
		private const int SPEED = 20;

		public MotorRevoluteProcessor(SpriteResource resource)
			: base(resource)
		{
		}
		
		public override void process(ElementType data)
		{
			base.process(data);
			joint.motorEnabled = true;
			joint.maxMotorTorque = 10000;
			// f false gives -20 and f true gives 20.
			joint.motorSpeed = !data.f ? -SPEED : SPEED;
			entity.addComponent(new MotorRevoluteState(joint));
			var stickyEntity = cachedBody.parent as StickyEntity;
			if (stickyEntity != null)
				stickyEntity.rotationPoint = jointPosition;
		}
	}
	
	class MotorRevoluteState : ActorState
	{
		private readonly Physics.Joints.PhysicsRevoluteJoint _joint;
		private double _jointAngle;
		private TimerActivity _timer = new TimerActivity(2500 , 100000);

		public MotorRevoluteState(Physics.Joints.PhysicsRevoluteJoint joint)
		{
			_joint = joint;
		}
		
		protected override void onInitialize()
		{
			isUpdatable = true;
		}
		
		protected override void onUpdate()
		{
			if (_timer.tick) {
				// The angle is compared with the value stored on the previous update, so the sound
				// needs movement in the frame just before the tick.
				if (LocController.loc.gameState == GameState.PLAY && System.Math.Abs(_joint.boxJoint.JointAngle - _jointAngle) > LocConstants.ZERO_EPSILON) {
					Bundles.SoundHelper.playShort(Bundles.SoundRes.revolute_always_twists);
				}
			}
			// Stored on every update, not only on ticks.
			_jointAngle = _joint.boxJoint.JointAngle;
		}
	}
}
