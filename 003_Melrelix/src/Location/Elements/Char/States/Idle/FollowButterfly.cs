/*
 * Idle process that keeps the character's target position on a butterfly, refreshing it every
 * update. The butterfly is drawn at random from the location's list unless a caller has preset it,
 * and the process runs for a random time between the two look constants.
 */
using Melrelix.Location.Elements.DecorElemets.Butterfly;
using Melrelix.Location.Abstracts;
using ActionLib.Common.Utils;

namespace Melrelix.Location.Elements.Char.States.Idle
{
	public class FollowButterfly : FollowTargetController
	{
		public ButterflyEntity butterfly;
		private const int MIN_LOOK_TIME = 2000;
		private const int MAX_LOOK_TIME = 4000;

		public bool useRandomButterfly = true;

		public FollowButterfly()
		{}

		override public void start()
		{
			base.start();
			if(useRandomButterfly)
			{
				// A caller can assign butterfly and clear useRandomButterfly beforehand to choose
				// it.
				butterfly = ListUtil.getRandomItem(LocController.loc.butterflies);
			}
			setRandomTime(MIN_LOOK_TIME, MAX_LOOK_TIME);
			targetPosition = butterfly.position.vector;
		}


		override public void stop()
		{
			base.stop();
			// Reset so the next start draws a random butterfly again unless a caller presets one.
			useRandomButterfly = true;
		}


		override protected void onUpdate()
		{
			base.onUpdate();
			targetPosition = butterfly.position.vector;
		}
	}
}
