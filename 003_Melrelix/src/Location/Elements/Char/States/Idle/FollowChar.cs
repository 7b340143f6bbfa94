/*
 * Idle process that keeps the character's target position on the other character for a random look
 * time.
 */
using Melrelix.Location.Elements.Char.States.Idle;


namespace Melrelix.Location.Elements.Char.States.Idle
{
	public class FollowChar : FollowTargetController
	{
		private const int MIN_LOOK_TIME = 2000;
		private const int MAX_LOOK_TIME = 4000;

		private CharEntity _char;

		public FollowChar()
		{}

		override public void start()
		{
			base.start();
			_char = getOtherChar(charEntity);
			// With no other character, the process completes at once and no target or time is set.
			if(_char == null)
			{
				dispatchProcessComplete();
				return;
			}
			setRandomTime(MIN_LOOK_TIME, MAX_LOOK_TIME);
			targetPosition = _char.position.vector;
		}

		override protected void onUpdate()
		{
			base.onUpdate();
			targetPosition = _char.position.vector;
		}
	}
}
