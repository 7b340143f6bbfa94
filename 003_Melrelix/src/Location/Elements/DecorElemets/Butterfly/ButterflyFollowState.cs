/*
 * Butterfly state that trails another butterfly at a small, changing offset for a random flight
 * time. If there is no other butterfly, it circles the lamp instead. The offset is redrawn on a
 * random timer as a point 20 units from the target, in a random direction.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Display.Utils;
using Melrelix.Location.Abstracts;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.DecorElemets.Butterfly
{
	public class ButterflyFollowState : ButterflyState
	{
		private const float TARGET_DISTANCE = 20;
		private const int MIN_FLIGHT_TIME = 5000;
		private const int MAX_FLIGHT_TIME = 10000;
		private const int MIN_CHANGE_TARGET_TIME = 100;
		private const int MAX_CHANGE_TARGET_TIME = 300;

		private int _changeTargetTime;
		private int _flightTime;
		private ActorEntity _targetButterfly;
		private Vector2 _targetShift;




		public ButterflyFollowState()
		{}


		override protected void onInitialize()
		{
			setTarget();
			// setTarget falls back to the lamp, so _targetButterfly holds either another butterfly
			// or the lamp.
			if(_targetButterfly == null)
			{
				dispatchButterflyComplete();
			}
			isUpdatable = true;
			canBeCanceled = true;
			AnimationUtil.play(butterfly.renderer);
			butterfly.rendererRotationSpeed = 0;
			butterfly.rotation.angle = 0;
			butterfly.haveTarget = true;
			butterfly.speed = 2.5f;
			// Flight time comes from milliseconds converted to frames, from 5000 to 10000.
			_flightTime = Stage.timeToFrames(RandomUtil.randomInt(MIN_FLIGHT_TIME, MAX_FLIGHT_TIME));
		}


		override protected void onUpdate()
		{
			_flightTime--;
			_changeTargetTime--;
			// The target point moves with the followed entity every frame, plus the current
			// offset.
			butterfly.targetPoint = _targetButterfly.position.vector + _targetShift;
			// The offset is not reset in onInitialize. The offset and counter from the last run
			// stay in use until the counter drops below zero.
			if(_changeTargetTime < 0)
			{
				changeTarget();
			}
			if(_flightTime < 0)
			{
				dispatchButterflyComplete();
			}
		}


		private void setTarget()
		{
			ButterflyEntity entity;
			ListUtil.getRandomItem(LocController.loc.butterflies, (e)=> e != butterfly, out entity);
			// With no butterfly other than this one, the lamp becomes the target.
			_targetButterfly = (ActorEntity)entity ?? LocController.loc.lamp;
		}


		private void changeTarget()
		{
			_changeTargetTime = Stage.timeToFrames(RandomUtil.randomInt(MIN_CHANGE_TARGET_TIME, MAX_CHANGE_TARGET_TIME));
			float angle = RandomUtil.randomFloat(-Math.PI, Math.PI);
			// The offset lies on a circle of radius TARGET_DISTANCE. An angle of 0 gives (20, 0).
			_targetShift = LocController.V(TARGET_DISTANCE * Math.Cos(angle), TARGET_DISTANCE * Math.Sin(angle));
		}
	}
}
