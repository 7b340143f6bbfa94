/*
 * Thorn entity: a physics entity with a sprite renderer field and local x and y offsets.
 */
using ActionLib.Engine.Renderers;
using Melrelix.Location.Abstracts;
using Melrelix.Physics;

namespace Melrelix.Location.Elements.Thorn
{
	internal class ThornEntity : PhysicsEntity
	{
		public SpriteRenderer stickyRenderer;

		public float localDx;
		public float localDy;
	}
}
