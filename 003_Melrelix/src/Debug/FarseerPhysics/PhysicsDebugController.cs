/*
 * Lets the cursor drag physics bodies. A press over a body attaches a FixedMouseJoint to it, and
 * each update moves the joint's target to the cursor. The next press or release removes the joint.
 * The input handlers are added in onInitialize and removed in onDispose.
 */
using ActionLib.Display;
using FarseerPhysics.Dynamics.Joints;
using Melrelix.Location.Abstracts;
using Microsoft.Xna.Framework;

namespace Melrelix.Debug.FarseerPhysics
{
	internal class PhysicsDebugController : LocController
	{		 

		private FixedMouseJoint _fixedMouseJoint = null;

		public PhysicsDebugController()
		{
		}

		override protected void onInitialize()
		{
			isUpdatable = true;

			// Press and release share one handler, which toggles: it grabs when no joint exists
			// and otherwise drops the joint.
			Stage.input.pressEvent += onStagePressEvent;
			Stage.input.releaseEvent += onStagePressEvent;
		}

		override protected void onDispose()
		{
			Stage.input.pressEvent -= onStagePressEvent;
			Stage.input.releaseEvent -= onStagePressEvent;

			base.onDispose();
		}

		override protected void onUpdate() 
		{
			if (_fixedMouseJoint != null)
			{
				// The cursor goes from stage to loc-local coordinates and then into physics-world
				// units before it becomes the joint target.
				Vector2 p2 = loc.world.toBoxVector(loc.globalToLocal(Stage.input.cursorPosition));
				_fixedMouseJoint.WorldAnchorB = p2;
			}
		}

		private void onStagePressEvent()
		{
			Vector2 p2 = loc.world.toBoxVector(loc.globalToLocal(Stage.input.cursorPosition));

			if (_fixedMouseJoint == null)
			{
				var fixture = loc.world.boxWorld.TestPoint(p2);
				if(fixture != null)
				{
					var body = fixture.Body;
					_fixedMouseJoint = new FixedMouseJoint(body, p2);
					// The pull limit grows with the body's mass, so heavy and light bodies follow
					// the cursor alike.
					_fixedMouseJoint.MaxForce = 1000.0f * body.Mass;
					loc.world.boxWorld.AddJoint(_fixedMouseJoint);
					body.Awake = true;
					return;
				}
			}

			if (_fixedMouseJoint != null)
			{
				loc.world.boxWorld.RemoveJoint(_fixedMouseJoint);
				_fixedMouseJoint = null;
			}

		}
	}
}
