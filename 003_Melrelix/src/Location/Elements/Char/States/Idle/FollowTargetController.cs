/*
 * Base idle process holding the targetPosition that each follow subclass updates.
 */
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char.States.Idle
{
	public class FollowTargetController : CharIdleProcess
	{
		public Vector2 targetPosition;



		public FollowTargetController()
		{}
	}
}
