/*
 * Butterfly state that flies at the lamp, speeding up as it gets close. On contact it pushes the
 * lamp, bounces back, and hands off to the fall state. If it has not hit the lamp within
 * MAX_FLIGHT_TIME converted to frames, it points straight at the lamp and restarts the count.
 */
using Microsoft.Xna.Framework;
using ActionLib.Common.Utils;
using Melrelix.Location.Abstracts;
using ActionLib.Display;
using ActionLib.Display.Utils;

namespace Melrelix.Location.Elements.DecorElemets.Butterfly
{
	public class GotoLampState : ButterflyState
	{
		private const float ACCELERATION = 0.09f;
		private const int MAX_FLIGHT_TIME = 5000;

		private int _flightTime;
		private int _maxFlightTime;



		public GotoLampState()
		{}



		override protected void onInitialize()
		{
			canBeCanceled = true;
			isUpdatable = true;
			_maxFlightTime = Stage.timeToFrames(MAX_FLIGHT_TIME);
			_flightTime = 0;
			AnimationUtil.play(butterfly.renderer);
			butterfly.rendererRotationSpeed = 0;
			butterfly.rotation.angle = 0;
			butterfly.haveTarget = true;
			butterfly.speed = 2.5f;
			butterfly.targetPoint = LocController.loc.lamp.position.vector;
		}


		override protected void onUpdate()
		{
			_flightTime++;
			if(_flightTime > _maxFlightTime)
			{
				// Snapping the direction stops the butterfly from orbiting the lamp forever under
				// the limited turn rate.
				setDirectionToLamp();
				_flightTime = 0;
			}
			butterfly.targetPoint = LocController.loc.lamp.position.vector;
			checkTargetHitting();
		}


		private void checkTargetHitting()
		{
			float distance = Vector2.Distance(actor.position.vector, butterfly.targetPoint);
			// Within 250 units, speed gains 0.09 per frame while it is below 4.
			if(distance < 250 && butterfly.speed < 4)
			{
				butterfly.speed += ACCELERATION;
			}
			// A hit needs 20 units.
			if(System.Math.Abs(distance) < 20)
			{	
				butterfly.controller.touchLamp();
				fallDown();
			}
		}


		private void setDirectionToLamp()
		{
			Vector2 diffVector = Vector2.Subtract(butterfly.targetPoint, butterfly.position.vector);
			butterfly.direction = System.Math.Atan2(diffVector.Y, diffVector.X);
		}


		private void fallDown()
		{
			// Reverses speedVector and keeps 70 percent of it, so speed 4 heading right becomes
			// 2.8 heading left. The fall state starts from this speed.
			butterfly.speedVector = butterfly.speedVector * -0.7f;
			AnimationUtil.stop(butterfly.renderer);
			// Random spin from -0.15 to 0.15 radians per frame during the fall.
			butterfly.rendererRotationSpeed = RandomUtil.randomFloat(-0.15, 0.15);
			dispatchButterflyComplete(butterfly.fall);
		}
	}
}
