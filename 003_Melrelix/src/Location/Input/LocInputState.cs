/*
 * Holds one touch sample: its position, a frame number and an integer id.
 */
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Input
{
	public struct LocInputState
	{
		public Vector2 touchPosition;
		public int frame;
		public int id;
	}
}
