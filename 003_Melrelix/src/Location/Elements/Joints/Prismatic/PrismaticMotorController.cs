using ActionLib.Engine.Core;
using Melrelix.Physics.Joints;

namespace Melrelix.Location.Elements.Joints.Prismatic
{
	/// <summary>
	/// Drives the slider back and forth, reversing the motor whenever translation reaches a limit.
	/// </summary>
	class PrismaticMotorController : Component
	{
		private readonly PhysicsPrismaticJoint _joint;
		private readonly float _speed;

		public PrismaticMotorController(PhysicsPrismaticJoint joint, float speed)
		{
			_joint = joint;
			_speed = speed;
		}

		protected override void onInitialize()
		{
			isUpdatable = true;
			_joint.motorEnabled = true;
			_joint.maxMotorForce = 100000;
			_joint.motorSpeed = _speed;
		}

		protected override void onUpdate()
		{
			// A limit counts as reached within one unit, since the solver may hold the slider just
			// inside it. For example, an upper limit of 120 matches a translation of 119.4.
			if (_joint.jointTranslation <= _joint.lowerLimit + 1)
				_joint.motorSpeed = _speed;
			
			if (_joint.jointTranslation >= _joint.upperLimit - 1)
				_joint.motorSpeed = -_speed;
		}
	}
}
