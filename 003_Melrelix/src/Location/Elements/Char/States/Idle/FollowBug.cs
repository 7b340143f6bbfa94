/*
 * Idle process that keeps the character's target position on a cockroach, refreshing it every
 * update. The bug is drawn at random from the location's list unless a caller has preset it, and
 * the process runs for a random time between the two look constants.
 */
using Melrelix.Location.Elements.DecorElemets.Cockroach;
using ActionLib.Common.Utils;
using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Elements.Char.States.Idle
{
	public class FollowBug : FollowTargetController
	{
		public CockroachEntity cockroach;
		private const int MIN_LOOK_TIME = 2000;
		private const int MAX_LOOK_TIME = 4000;

		public bool useRandomBug = true;

		public FollowBug()
		{}

		override public void start()
		{
			base.start();
			if(useRandomBug)
			{
				// A caller can assign cockroach and clear useRandomBug beforehand to choose the
				// bug.
				cockroach = ListUtil.getRandomItem(LocController.loc.cockroaches);
			}
			setRandomTime(MIN_LOOK_TIME, MAX_LOOK_TIME);
			targetPosition = cockroach.position.vector;
		}

		public override void stop()
		{
			base.stop();
			// Reset so the next start draws a random bug again unless a caller presets one.
			useRandomBug = true;
		}

		override protected void onUpdate()
		{
			base.onUpdate();
			targetPosition = cockroach.position.vector;
		}
	}
}
