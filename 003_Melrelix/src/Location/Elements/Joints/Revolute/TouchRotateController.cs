/*
 * Lets the player turn a jointed body by touch. While idle, hold locks the revolute joint at its
 * current angle and makes the body static. A touch inside the body unlocks it, makes it dynamic
 * and drags it with a mouse joint. Releasing the touch locks it again at its new angle. Each
 * controller takes its own input listener by incrementing loc.revoluteCount, and
 * loc.totalRevolutePressed counts the drags in progress.
 */
using Melrelix.Location.Abstracts;
using Melrelix.Physics;
using Melrelix.Physics.Collision;
using Melrelix.Physics.Joints;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using ActionLib.Engine.Renderers;
using Melrelix.Location.Input;
using Melrelix.Bundles;
using System;

namespace Melrelix.Location.Elements.Joints.Revolute
{
	class TouchRotateController : LocController
	{
		private const float MAX_FORCE_DISTANCE = 300f;

		private readonly SpriteRenderer _renderer;
		private readonly PhysicsBody _body;
		private readonly PhysicsRevoluteJoint _holdJoint;
		private readonly Vector2 _anchor;
		private PhysicsMouseJoint _joint;
		private LocInputListener _input;
		private bool _isDragged;
		private bool _soundPhase;

		public TouchRotateController(PhysicsBody body, PhysicsRevoluteJoint holdJoint, Vector2 anchor, SpriteRenderer renderer)
		{
			_body = body;
			_holdJoint = holdJoint;
			_anchor = anchor;
			_renderer = renderer;
		}

		private bool isTouchInArea
		{
			get { return _body.containsPoint(_input.touchPosition); }
		}

		private Vector2 forcePoint
		{
			get
			{
				var dir = _input.touchPosition - _anchor;
				// The anchor-to-touch direction is scaled to length 300 from the body center. For
				// example, a touch at anchor + (30, 40) gives center + (180, 240).
				return _body.worldCenter + dir * (MAX_FORCE_DISTANCE / dir.Length());
			}
		}

		protected override void onInitialize()
		{
			isUpdatable = true;
			loc.revoluteCount++;
			// The count is incremented first, so the first controller uses listener 1 rather than
			// the listener 0 that DragBodyController takes.
			_input = loc.input.getListener(loc.revoluteCount);
			_input.touchBeginEvent += onTouchBegin;
			_input.touchEndEvent += onTouchEnd;
			// The body starts locked until a touch lands inside it.
			hold();
		}

		protected override void onDispose()
		{
			_input.touchBeginEvent -= onTouchBegin;
			_input.touchEndEvent -= onTouchEnd;
		}

		protected override void onUpdate()
		{
			if (_isDragged)
				updateDrag();
		}

		private void onTouchBegin(TouchLocation obj)
		{
            if (isTouchInArea)
			{
				unHold();
				startDrag();
				_isDragged = true;
			}
		}

		private void onTouchEnd(TouchLocation obj)
		{
			if (_isDragged)
			{
                hold();
				stopDrag();
				_isDragged = false;
			}
		}

		private void startDrag()
		{
			_input.swallow = true;
            loc.totalRevolutePressed++;
			_joint = new PhysicsMouseJoint(loc.world, _body, forcePoint);
			// The force scales with mass. Zero damping with frequency 2 makes the joint act as an
			// undamped spring toward the target.
			_joint.maxForce = 10000 * _body.mass;
			_joint.boxJoint.DampingRatio = 0;
			_joint.boxJoint.Frequency = 2;
			addComponent(_joint);
		}

		private void stopDrag()
		{
            loc.totalRevolutePressed--;
			removeComponent(_joint);
		}

		private void updateDrag()
		{
			_joint.worldAnchorB = forcePoint;
            // When the target is more than 150 units from the grabbed point, the grab point moves
            // to the target, converted into Box2D units.
            if (Vector2.Distance(_joint.worldAnchorA,_joint.worldAnchorB) > 150)
            {
                _joint.boxJoint.LocalAnchorA = _body.boxBody.GetLocalPoint(loc.world.toBoxVector(_joint.worldAnchorB));
            }
            updateSounds();
		}

		private void updateSounds()
		{
			// The turn sound plays once per cycle. The phase arms when the center is above the
			// force point (smaller Y) and fires when it drops below, if angular speed exceeds 2
			// during play.
			if (_body.worldCenter.Y > forcePoint.Y && _soundPhase) {
				_soundPhase = false;
				if (System.Math.Abs(_body.angularVelocity) > 2 && loc.gameState == GameState.PLAY) {
					SoundHelper.playShort(SoundRes.revolute_turn);
				}
			}

			if (_body.worldCenter.Y < forcePoint.Y && !_soundPhase) {
				_soundPhase = true;
			}
		}
		
		private void hold()
		{
			// Setting both limits to the current angle freezes the joint where it stands.
			_holdJoint.boxJoint.UpperLimit = _holdJoint.boxJoint.JointAngle;
			_holdJoint.boxJoint.LowerLimit = _holdJoint.boxJoint.JointAngle;
			_holdJoint.boxJoint.LimitEnabled = true;
            // Frame 0 shows the locked state and frame 1 the dragged state.
            _renderer.currentFrame = 0;
			_body.type = FarseerPhysics.Dynamics.BodyType.Static;
		}

		private void unHold()
		{
			_holdJoint.boxJoint.LimitEnabled = false;
            _renderer.currentFrame = 1;
			_body.type = FarseerPhysics.Dynamics.BodyType.Dynamic;
		}
	}
}
