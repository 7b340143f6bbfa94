/*
 * Butterfly state that circles the lamp at a changing offset of 30 units for a random flight time.
 * In an interactive location it then heads straight into the lamp; otherwise it returns to random
 * flight.
 */
using System;
using Microsoft.Xna.Framework;
using ActionLib.Common.Utils;
using Melrelix.Location.Abstracts;
using ActionLib.Display;
using ActionLib.Display.Utils;

namespace Melrelix.Location.Elements.DecorElemets.Butterfly
{
	public class FlyAroundLampState : ButterflyState
	{
		private const float TARGET_DISTANCE = 30;
		private const int MIN_FLIGHT_TIME = 5000;
		private const int MAX_FLIGHT_TIME = 10000;
		private const int MIN_CHANGE_TARGET_TIME = 200;
		private const int MAX_CHANGE_TARGET_TIME = 500;

		private int _changeTargetTime;
		private int _flightTime;
		private Vector2 _targetShift;




		public FlyAroundLampState()
		{}



		override protected void onInitialize()
		{
			canBeCanceled = true;
			isUpdatable = true;
			AnimationUtil.play(butterfly.renderer);
			butterfly.rendererRotationSpeed = 0;
			butterfly.rotation.angle = 0;
			butterfly.haveTarget = true;
			butterfly.speed = 2.5f;
			butterfly.targetPoint = LocController.loc.lamp.position.vector;
			_flightTime = Stage.timeToFrames(RandomUtil.randomInt(MIN_FLIGHT_TIME, MAX_FLIGHT_TIME));
			// Draws the first offset and its timer right away, so the stale values from an earlier
			// run are not used.
			changeTarget();
		}


		override protected void onUpdate()
		{
			_flightTime--;
			_changeTargetTime--;
			// Follows the lamp every frame, because the lamp's physics body can move.
			butterfly.targetPoint = LocController.loc.lamp.position.vector + _targetShift;
			if(_changeTargetTime < 0)
			{
				changeTarget();
			}
			if(_flightTime < 0)
			{
				// Only interactive locations move on to the lamp dive and the fall that follows
				// it.
				if(LocController.loc.behaviour == LocationBehaviour.INTERACTIVE)
				{
					dispatchButterflyComplete(butterfly.goToLamp);
				}
				else
				{
					dispatchButterflyComplete(butterfly.randomFlight);
				}
			}
		}


		private void changeTarget()
		{
			// The offset is redrawn after 200 to 500 milliseconds, converted to frames.
			_changeTargetTime = Stage.timeToFrames(RandomUtil.randomInt(MIN_CHANGE_TARGET_TIME, MAX_CHANGE_TARGET_TIME));
			float angle = RandomUtil.randomFloat(-Math.PI, Math.PI);
			_targetShift = LocController.V(TARGET_DISTANCE * Math.Cos(angle), TARGET_DISTANCE * Math.Sin(angle));
		}
	}
}
