/*
 * Plays the scratching animation as an idle process and, on start, also reports activity to the
 * character's activity listener.
 */
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.States.Idle;

namespace Melrelix.Location.Elements.Char.States.Idle
{
	public class CharScratching : PlayAnimation
	{
		public CharScratching()
		{
			animation = CharAnims.char_an_scratching;
		}


		override public void start()
		{
			base.start();
			charEntity.activityListener.dispatchActivity();
		}
	}
}
