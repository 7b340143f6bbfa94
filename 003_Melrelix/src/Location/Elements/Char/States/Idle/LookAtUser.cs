/*
 * Idle process that turns the character's eyes slowly toward the user and extends the activity
 * delay for part of a random look time.
 */
using ActionLib.Common.Utils;

namespace Melrelix.Location.Elements.Char.States.Idle
{
	public class LookAtUser : CharIdleProcess
	{
		private const int MIN_LOOK_TIME = 2000;
		private const int MAX_LOOK_TIME = 4000;

		public LookAtUser()
		{}

		override protected void onInitialize()
		{
			base.onInitialize();
			eyesController.lookAtUserSlowly();
		}


		override public void start()
		{
			base.start();
			setRandomTime(MIN_LOOK_TIME, MAX_LOOK_TIME);
			// Passes half of the random time, so a time of 3000 extends the delay by 1500.
			charEntity.activityListener.continueDelayTimeFrmes((int)((float)time * 0.5f));
		}
	}
}
