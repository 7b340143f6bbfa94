using Melrelix.Physics;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Sticky
{
	/// <summary>
	/// A sticky surface: its shapes sit on its own body or on a host body (stickyBody).
	/// </summary>
	public class StickyEntity : PhysicsEntity
	{
		public StickyRenderer stickyRenderer;
		public PhysicsBody stickyBody;

		private Vector2? _rotationPoint;

		/// <summary>
		/// The point a character stuck on a round sticky turns away from; the joint position on a
		/// revolute host, otherwise the entity position.
		/// </summary>
		public Vector2 rotationPoint
		{
			get { return _rotationPoint ?? position.vector; }
			set { _rotationPoint = value; }
		}
	}
}
