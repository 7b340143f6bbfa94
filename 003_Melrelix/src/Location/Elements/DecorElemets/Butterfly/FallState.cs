/*
 * Butterfly state for falling after a hit on the lamp. Steering is off, the animation is stopped,
 * and gravity pulls the butterfly down until a random time runs out or it nears the floor. It then
 * flaps again and brakes until its vertical speed is small, and completes.
 */
using Microsoft.Xna.Framework;
using ActionLib.Common.Utils;
using Melrelix.Location.Abstracts;
using ActionLib.Display;
using ActionLib.Display.Utils;

namespace Melrelix.Location.Elements.DecorElemets.Butterfly
{
	public class FallState : ButterflyState
	{
		private int _fallTime;
		private bool _isFalling;
		private const int MIN_FALL_TIME = 200;
		private const int MAX_FALL_TIME = 1000;



		public FallState()
		{}



		override protected void onInitialize()
		{
			// A fall cannot be canceled.
			canBeCanceled = false;
			isUpdatable = true;
			butterfly.haveTarget = false;
			AnimationUtil.stop(butterfly.renderer);
			// Fall time is drawn from 200 to 1000 milliseconds and converted to frames.
			_fallTime = Stage.timeToFrames(RandomUtil.randomInt(MIN_FALL_TIME, MAX_FALL_TIME));
			_isFalling = true;
		}


		override protected void onUpdate()
		{
			_fallTime--;
			if(_isFalling)
			{
				onFall();
			}
			else
			{
				onBreak();
			}
		}


		private void onBreak()
		{
			// Braking keeps 98 percent of horizontal speed and 90 percent of vertical speed each
			// frame. A vertical speed of 3 falls below 0.5 after 18 frames. A speed already below
			// 0.5, even a negative one, completes at once.
			butterfly.speedVector = LocController.V(butterfly.speedVector.X * 0.98, butterfly.speedVector.Y * 0.9);
			if(butterfly.speedVector.Y < 0.5)
			{
				dispatchButterflyComplete();
			}
		}


		private void onFall()
		{
			// Gravity adds 0.15 to vertical speed every frame, while horizontal speed decays 2
			// percent.
			butterfly.speedVector = LocController.V(butterfly.speedVector.X * 0.98, butterfly.speedVector.Y + ButterflyController.GRAVITY);
			// The fall also stops 100 units above FLOOR_POSITION, so the butterfly never reaches
			// the floor.
			if(_fallTime < 0 || butterfly.position.y > LocConstants.FLOOR_POSITION - 100)
			{
				AnimationUtil.play(butterfly.renderer);
				butterfly.rotation.angle = 0;
				butterfly.rendererRotationSpeed = 0;
				_isFalling = false;
			}
		}
	}
}
