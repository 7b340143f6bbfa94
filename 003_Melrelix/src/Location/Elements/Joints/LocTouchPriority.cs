/*
 * Named integer touch priority levels, from REVOLUTE at 0 to MAIN at 40.
 */
namespace Melrelix.Location.Elements.Joints
{
	class LocTouchPriority
	{
		public const int REVOLUTE = 0;
		public const int CAR = 10;
		public const int CHAR = 20;
		public const int MAIN = 40;
	}
}
