/*
 * Lets the player drag one physics body through touch listener 0. A touch that begins inside the
 * body creates a mouse joint. Each update moves the joint's target to the current touch position,
 * and the joint is removed when the touch ends.
 */
using Melrelix.Location.Abstracts;
using Melrelix.Location.Input;
using Melrelix.Physics;
using Melrelix.Physics.Joints;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Melrelix.Location.Elements.Joints
{
	class DragBodyController : LocController
	{
		private readonly PhysicsBody _body;
		private PhysicsMouseJoint _joint;
		private LocInputListener _input;

		public DragBodyController(PhysicsBody body)
		{
			_body = body;
			// Set here so updates run from the start; onUpdate does nothing until a joint exists.
			isUpdatable = true;
		}

		protected override void onInitialize()
		{
			_input = loc.input.getListener(0);
			_input.touchBeginEvent += onTouchBegin;
			_input.touchEndEvent += onTouchEnd;
		}

		protected override void onDispose()
		{
			_input.touchBeginEvent -= onTouchBegin;
			_input.touchEndEvent -= onTouchEnd;
		}

		protected override void onUpdate()
		{
			if (_joint == null)
				return;
			
			_joint.worldAnchorB = _input.touchPosition;
		}

		private void onTouchBegin(TouchLocation touchLocation)
		{
			var mousePos = _input.touchPosition;
			if (!_body.containsPoint(mousePos))
				return;
			
			_input.swallow = true;
			_joint = new PhysicsMouseJoint(loc.world, _body, mousePos);
			// The force scales with mass so heavy and light bodies follow the finger alike. For
			// example, a body of mass 2 gets 60000.
			_joint.maxForce = 30000 * _body.mass;
			addComponent(_joint);
		}

		private void onTouchEnd(TouchLocation touchLocation)
		{
			// A touch that began outside the body created no joint, so its end is ignored.
			if (_joint == null)
				return;
			
			removeComponent(_joint);
			_joint = null;
		}
	}
}
