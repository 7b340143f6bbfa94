/*
 * Lets the player drag a car body by touch. Subclasses supply the touch-area test, the dragged
 * body, the hold body and the listener priority. While not dragged, a weld joint pins the body to
 * the hold body. A touch inside the area creates a mouse joint, swallows the input, increments
 * totalRevolutePressed and dispatches the car touch event. Each update during a drag retargets the
 * joint to the touch and drops the weld, and touch end removes the mouse joint.
 */
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;
using ActionLib.Engine.Resources;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Input;
using Melrelix.Physics;
using Melrelix.Physics.Collision;
using Melrelix.Physics.Joints;
using Melrelix.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Melrelix.Location.Elements.Car
{
	abstract class CarTouchControllerBase : LocController
	{
		protected readonly CarEntity entity;
		protected LocInputListener input;
		protected SoundResource touchSound;
		private PhysicsMouseJoint _joint;
		private PhysicsWeldJoint _holdJoint;
		private bool _isDragged;
		private readonly float _maxMouseForce;
		private float _mouseForce;

		protected CarTouchControllerBase(CarEntity entity, int maxMouseForce, SoundResource touchSound = null) : base()
		{
			this._maxMouseForce = maxMouseForce;
			this.touchSound = touchSound;
			this.entity = entity;
		}

		protected abstract bool isTouchInArea();

		protected abstract PhysicsBody GetBody();

		protected abstract PhysicsBody GetHoldBody();

		protected abstract int GetTouchPriority();

		protected override void onInitialize()
		{
			isUpdatable = true;
			loc.revoluteCount++;
			input = loc.input.getListener(GetTouchPriority());
			input.touchBeginEvent += onTouchBegin;
			input.touchEndEvent += onTouchEnd;

			// The body starts welded, so it stays put until the first drag.
			hold();
		}

		protected override void onDispose()
		{
			input.touchBeginEvent -= onTouchBegin;
			input.touchEndEvent -= onTouchEnd;
		}

		protected override void onUpdate()
		{
			if(_isDragged)
			{
				updateDrag();
				unHold();
			}
			else
			{
				hold();
			}
		}

		private void onTouchBegin(TouchLocation obj)
		{
			if(isTouchInArea())
			{
				startDrag();
				_isDragged = true;

				if(touchSound != null)
					SoundHelper.playShort(touchSound);
			}
		}

		private void onTouchEnd(TouchLocation obj)
		{
			if(_isDragged)
			{
				stopDrag();
				_isDragged = false;
			}
		}

		private void startDrag()
		{
			input.swallow = true;
			loc.totalRevolutePressed++;

			_mouseForce = _maxMouseForce;
			_joint = new PhysicsMouseJoint(loc.world, GetBody(), input.touchPosition);
			setMouseForce(_mouseForce);
			addComponent(_joint);

			loc.dispatchCarTouchEvent();
		}

		private void stopDrag()
		{
			loc.totalRevolutePressed--;
			removeComponent(_joint);
		}

		private void updateDrag()
		{
			_mouseForce = calculateDragForce();
			setMouseForce(_mouseForce);
			_joint.worldAnchorB = input.touchPosition;
		}

		private void setMouseForce(float force)
		{
			// The force is scaled by mass, so the same setting gives the same pull to light and
			// heavy bodies.
			_joint.maxForce = force*GetBody().mass;
		}

		/// <summary>
		/// When geMiddleLuft(2) is above 0.01, the force restarts from 0. Below the maximum it then
		/// grows by 400 per update and stops once it is no longer below the maximum. With a maximum
		/// of 25000, 24800 becomes 25200 and then stays there.
		/// </summary>
		protected virtual float calculateDragForce()
		{
			if(entity.luftHandler.geMiddleLuft(2) > 0.01)
			{
				_mouseForce = 0;
			}

			if(_mouseForce < _maxMouseForce)
			{
				return _mouseForce + 400;
			}

			return _mouseForce;
		}

		protected virtual void hold()
		{
			// A repeat call does nothing, so onUpdate can call hold every frame without stacking
			// welds.
			if(_holdJoint != null)
				return;

			addComponent(_holdJoint = new PhysicsWeldJoint(loc.world, GetHoldBody(), GetBody()));
		}

		protected virtual void unHold()
		{
			if(_holdJoint == null)
				return;

			removeComponent(_holdJoint);
			_holdJoint = null;
		}
	}
}
