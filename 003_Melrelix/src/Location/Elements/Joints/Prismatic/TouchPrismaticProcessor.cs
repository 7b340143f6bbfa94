/*
 * Empty class with only a parameterless constructor; it holds no state and does no processing.
 */
using ActionLib.Engine.Resources;
using Melrelix.Location.Data;

namespace Melrelix.Location.Elements.Joints.Prismatic
{
	class TouchPrismaticProcessor
	{
		public TouchPrismaticProcessor()
		{
		}
	}
}
