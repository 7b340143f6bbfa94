/*
 * A sprite that follows the prismatic joint's first world anchor every update, centered on it by
 * anchoring at half its size.
 */
using ActionLib.Display;
using ActionLib.Engine.Renderers;
using ActionLib.Engine.Resources;
using Melrelix.Physics.Joints;

namespace Melrelix.Location.Elements.Joints.Prismatic
{
	class PrismaticAnchorRenderer : SpriteRenderer
	{
		private PhysicsPrismaticJoint _joint;

		public PrismaticAnchorRenderer(SpriteResource resource, PhysicsPrismaticJoint joint)
			: base(resource)
		{
			_joint = joint;
		}

		protected override void onInitialize()
		{
			isUpdatable = true;
			sprite.anchor = sprite.size / 2;
		}

		protected override void onUpdate()
		{
			position = _joint.worldAnchorA;
		}
	}
}
