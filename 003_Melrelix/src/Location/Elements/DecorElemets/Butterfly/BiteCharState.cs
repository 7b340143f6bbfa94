/*
 * Butterfly state that chases one of the two characters and bites it on contact, then reverses and
 * glides off for a timed span before completing. While the chase runs, it listens to the
 * character's state changes. Any change to a state other than stay, sleep or wake-up ends the
 * chase early.
 */
using System;
using Microsoft.Xna.Framework;
using ActionLib.Common.Utils;
using Melrelix.Location.Abstracts;
using ActionLib.Display;
using ActionLib.Display.Utils;
using Melrelix.Location.Elements.DecorElemets.Cockroach;
using Melrelix.Location.Elements.Char;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Data;

namespace Melrelix.Location.Elements.DecorElemets.Butterfly
{
	public class BiteCharState : ButterflyState
	{
		private int _getOutTime;
		private const float ACCELERATION = 0.09f;
		private CharEntity _char;

		private bool _getOut;


		public BiteCharState()
		{}


		override protected void onInitialize()
		{
			_char = getCharTarget();
			// The handler is removed either in onCharStateChange or in onDispose. Removing a
			// handler that is already gone has no effect.
			_char.statePostChangeEvent += onCharStateChange;
			canBeCanceled = true;
			isUpdatable = true;
			_getOut = false;
			AnimationUtil.play(butterfly.renderer);
			butterfly.rendererRotationSpeed = 0;
			butterfly.rotation.angle = 0;
			butterfly.haveTarget = true;
			butterfly.speed = 2.5f;
			butterfly.targetPoint = _char.position.vector;
		}


		override protected void onDispose()
		{
			base.onDispose();
			_char.statePostChangeEvent -= onCharStateChange;
		}


		void onCharStateChange(ActorState obj)
		{
			// While the character stays, sleeps or wakes up, the chase goes on; any other state
			// cancels it.
			if(_char.state is CharStayState || _char.state is CharSleepState || _char.state is CharWakeUpState) return;
			_char.statePostChangeEvent -= onCharStateChange;
			dispatchButterflyComplete();
		}


		override protected void onUpdate()
		{
			// After the bite, the state only counts down and slows by 2 percent per frame.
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
				butterfly.targetPoint = _char.position.vector;
				checkTargetHitting();
			}
		}




		private void checkTargetHitting()
		{
			float distance = Vector2.Distance(actor.position.vector, butterfly.targetPoint);
			// Within 250 units, speed gains 0.09 per frame until it reaches 4, as in the other
			// chase states.
			if(distance < 250 && butterfly.speed < 4)
			{
				butterfly.speed += ACCELERATION;
			}
			// A hit needs 40 units, twice the cockroach and lamp radius.
			if(System.Math.Abs(distance) < 40)
			{	
				// The controller decides whether the touch wakes a sleeping character or counts as
				// a bite.
				butterfly.controller.touchChar(_char);
				getOut();
			}
		}


		private CharEntity getCharTarget()
		{
			// If one character is missing, the other one is returned. If both are present, a
			// random int from 0 to 1 picks purple when it is nonzero.
			if (LocController.loc.charRed == null)
			{
				return LocController.loc.charPurple;
			}
			else if (LocController.loc.charPurple == null)
			{
				return LocController.loc.charRed;
			}
			else
			{
				return (RandomUtil.randomInt(0, 1) != 0) ? LocController.loc.charPurple : LocController.loc.charRed;
			}
		}


		private void getOut()
		{
			// Reversing speedVector and clearing haveTarget ends steering, so the butterfly drifts
			// away.
			butterfly.speedVector = butterfly.speedVector * -1.0f;
			butterfly.haveTarget = false;
			_getOut = true;
			_getOutTime = Stage.timeToFrames(300);
		}
	}
}
