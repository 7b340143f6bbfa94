/*
 * Idle process that keeps the character's target position on the lamp for a random look time.
 */
using Microsoft.Xna.Framework;
using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Elements.Char.States.Idle
{
	public class FollowLamp : FollowTargetController
	{
		private const int MIN_LOOK_TIME = 2000;
		private const int MAX_LOOK_TIME = 4000;

		public FollowLamp()
		{}

		override protected void onInitialize()
		{
			base.onInitialize();
			// Setup is done in onInitialize rather than in start, and the lamp position is
			// refreshed every update.
			setRandomTime(MIN_LOOK_TIME, MAX_LOOK_TIME);
			targetPosition = LocController.loc.lamp.position.vector;
		}

		override protected void onUpdate()
		{
			base.onUpdate();
			targetPosition = LocController.loc.lamp.position.vector;
		}
	}
}
