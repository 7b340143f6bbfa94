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
			// Both values are truncated toward zero before comparing. For example, a limit of -120
			// matches a translation of -120.7.
			if ((int)_joint.lowerLimit == (int)_joint.jointTranslation)
				_joint.motorSpeed = _speed;
			
			if ((int)_joint.upperLimit == (int)_joint.jointTranslation)
				_joint.motorSpeed = -_speed;
		}
	}
}
