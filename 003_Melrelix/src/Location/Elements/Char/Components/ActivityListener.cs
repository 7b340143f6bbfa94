/*
 * Per-character idle timer that counts one frame per update. When the count reaches a random delay
 * of 4000 to 15000 milliseconds, converted to frames, it raises delayActivityEvent and restarts
 * the count with the same delay. Activity reported by the location's own listener calls
 * dispatchActivity, which restarts the count with a fresh random delay and raises activityEvent.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Physics.Collision;

namespace Melrelix.Location.Elements.Char.Components
{
	public class ActivityListener : CharController
	{
		private const int MIN_DELAY_TIME = 4000;
		private const int MAX_DELAY_TIME = 15000;
		
		private Action _activityEvent;
		private Action _delayActivityEvent;

		private int _timer;
		private int _delayTime;



		public event Action activityEvent
		{
			add { _activityEvent += value; }
			remove { _activityEvent -= value; }
		}

		public event Action delayActivityEvent
		{
			add { _delayActivityEvent += value; }
			remove { _delayActivityEvent -= value; }
		}

		protected override void onInitialize ()
		{
			int time = RandomUtil.randomInt (MIN_DELAY_TIME, MAX_DELAY_TIME);
			_delayTime = Stage.timeToFrames (time);
			isUpdatable = true;

			// Undone in onDispose; otherwise the location would keep calling this controller after
			// disposal.
			loc.activityListener.activityEvent += dispatchActivity;
		}

		protected override void onDispose ()
		{
			loc.activityListener.activityEvent -= dispatchActivity;
		}

		protected override void onUpdate ()
		{
			_timer++;

			// Equality is enough because the delay only grows through Math.Max and the timer
			// resets to 0 after each firing, so the timer never passes the target unseen.
			if (_timer == _delayTime)
			{
				dispatchDelayActivity ();
			}
		}

		public void continueDelayTimeMilliseconds (int time)
		{
			int frames = Stage.timeToFrames (time);
			// Only extends: with a 300-frame delay, a request worth 200 frames leaves 300, while
			// one worth 500 raises it to 500.
			_delayTime = Math.Max (_delayTime, frames);
		}

		public void continueDelayTimeFrmes (int time)
		{
			_delayTime = Math.Max (_delayTime, time);
		}
		
		public void dispatchActivity ()
		{
			_timer = 0;
			int time = RandomUtil.randomInt (MIN_DELAY_TIME, MAX_DELAY_TIME);
			_delayTime = Stage.timeToFrames (time);
			
			EventUtil.dispatch (_activityEvent);
		}

		public void dispatchDelayActivity ()
		{
			_timer = 0;
			EventUtil.dispatch (_delayActivityEvent);
		}
	}
}
