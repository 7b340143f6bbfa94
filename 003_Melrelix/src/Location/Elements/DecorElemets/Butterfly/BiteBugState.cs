/*
 * Butterfly state that chases a random cockroach. Speed rises as the butterfly nears the bug. On
 * contact, it makes the cockroach escape away from the butterfly, then reverses direction and
 * glides off for a timed span with decaying speed before completing.
 */
using System;
using Microsoft.Xna.Framework;
using ActionLib.Common.Utils;
using Melrelix.Location.Abstracts;
using ActionLib.Display;
using ActionLib.Display.Utils;
using Melrelix.Location.Elements.DecorElemets.Cockroach;
using Melrelix.Location.Data;

namespace Melrelix.Location.Elements.DecorElemets.Butterfly
{
	public class BiteBugState : ButterflyState
	{
		private int _getOutTime;
		private const float ACCELERATION = 0.09f;
		private CockroachEntity _cockroach;

		private bool _getOut;


		public BiteBugState()
		{}


		override protected void onInitialize()
		{
			// Chooses a new random cockroach every time the state initializes.
			_cockroach = getCockroachTarget();
			canBeCanceled = true;
			isUpdatable = true;
			_getOut = false;
			AnimationUtil.play(butterfly.renderer);
			butterfly.rendererRotationSpeed = 0;
			butterfly.rotation.angle = 0;
			butterfly.haveTarget = true;
			butterfly.speed = 2.5f;
			butterfly.targetPoint = _cockroach.position.vector;
		}


		override protected void onUpdate()
		{
			// After the hit, the state only counts down and slows. Speed loses 2 percent per
			// frame, so a speed of 4 becomes 3.92 after one frame.
			if(_getOut)
			{
				_getOutTime--;
				butterfly.speed = butterfly.speed * 0.98f;
				if(_getOutTime < 0)
				{
					dispatchButterflyComplete();
				}
			}
			else
			{
				// Re-aims every frame, because the cockroach moves.
				butterfly.targetPoint = _cockroach.position.vector;
				checkTargetHitting();
			}
		}




		private void checkTargetHitting()
		{
			float distance = Vector2.Distance(actor.position.vector, butterfly.targetPoint);
			// Within 250 units, speed grows by 0.09 per frame while it is below 4. Starting from
			// 2.5, it crosses 4 after 17 frames and stops at about 4.03.
			if(distance < 250 && butterfly.speed < 4)
			{
				butterfly.speed += ACCELERATION;
			}
			// A hit needs the butterfly to be within 20 units of the cockroach.
			if(System.Math.Abs(distance) < 20)
			{	
				// The escape point must be set before the state switch, so the cockroach flees
				// from the butterfly's current position.
				_cockroach.escapeState.escapePoint = butterfly.position.vector;
				_cockroach.controller.setCockroachState(_cockroach.escapeState);
				getOut();
			}
		}


		private CockroachEntity getCockroachTarget()
		{
			return ListUtil.getRandomItem(LocController.loc.cockroaches);
		}


		private void getOut()
		{
			// Reversing speedVector and clearing haveTarget stops the controller from steering, so
			// the butterfly drifts straight back.
			butterfly.speedVector = butterfly.speedVector * -1.0f;
			butterfly.haveTarget = false;
			_getOut = true;
			_getOutTime = Stage.timeToFrames(300);
		}
	}
}
