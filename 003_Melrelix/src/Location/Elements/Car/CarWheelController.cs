/*
 * Spins a wheel sprite from the slider's translation, using rotation = -translation / 10. For
 * example, a translation of 5 gives -0.5.
 */
using ActionLib.Display;
using Melrelix.Location.Abstracts;
using Melrelix.Physics.Joints;

namespace Melrelix.Location.Elements.Car
{
	class CarWheelController : LocController
	{
		private readonly Sprite _content;
		private readonly PhysicsPrismaticJoint _joint;

		public CarWheelController(Sprite content, PhysicsPrismaticJoint joint) : base()
		{
			this._content = content;
			this._joint = joint;
		}

		protected override void onInitialize()
		{
			isUpdatable = true;
		}

		protected override void onUpdate()
		{
			_content.rotation = -_joint.jointTranslation / 10;
		}
	}
}
