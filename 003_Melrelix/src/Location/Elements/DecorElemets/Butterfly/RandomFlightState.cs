/*
 * Butterfly state that wanders between random points within the flight bounds for a random time,
 * then completes so that the controller draws the next state from the pool. It picks a new point
 * whenever it comes within 50 units of the current one.
 */
using System;
using Microsoft.Xna.Framework;
using ActionLib.Common.Utils;
using Melrelix.Location.Abstracts;
using ActionLib.Display;
using ActionLib.Display.Utils;

namespace Melrelix.Location.Elements.DecorElemets.Butterfly
{
	public class RandomFlightState : ButterflyState
	{
		private int _flightTime;

		/// <summary>
		/// Compared with the squared distance, so 2500 means 50 units.
		/// </summary>
		private const float MIN_TARGET_DISTANCE = 2500;
		private const int MIN_FLIGHT_TIME = 4000;
		private const int MAX_FLIGHT_TIME = 10000;


		public RandomFlightState()
		{}


		override protected void onInitialize()
		{
			canBeCanceled = true;
			isUpdatable = true;
			setFlightPoint();
			_flightTime = Stage.timeToFrames(RandomUtil.randomInt(MIN_FLIGHT_TIME, MAX_FLIGHT_TIME));
			butterfly.speed = 2.0f;
			// Reverses the incoming speedVector and keeps 70 percent of it. This is used only
			// until the next controller update rebuilds it from speed and direction.
			butterfly.speedVector = butterfly.speedVector * -0.7f;
			AnimationUtil.play(butterfly.renderer);
			butterfly.rendererRotationSpeed = 0;
			butterfly.rotation.angle = 0;
		}


		override protected void onUpdate()
		{
			_flightTime--;
			checkTargetHitting();
			if(_flightTime < 0)
			{
				dispatchButterflyComplete();
			}
		}


		private void setFlightPoint()
		{
			// Width and Height serve as the maximum coordinates, not as sizes.
			butterfly.targetPoint = LocController.V(RandomUtil.randomInt(ButterflyController.flightBounds.X, ButterflyController.flightBounds.Width),
			                                        RandomUtil.randomInt(ButterflyController.flightBounds.Y, ButterflyController.flightBounds.Height));
			butterfly.haveTarget = true;
		}


		private void checkTargetHitting()
		{
			// Using the squared distance avoids a square root; the result is never negative.
			float distance = Vector2.DistanceSquared(actor.position.vector, butterfly.targetPoint);
			if(System.Math.Abs(distance) < MIN_TARGET_DISTANCE)
			{
				setFlightPoint();
			}
		}
	}
}
