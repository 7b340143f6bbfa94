using Melrelix.Location.Abstracts;
using Melrelix.Physics;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Sticky
{
	/// <summary>
	/// Each update copies the host body's position and rotation onto a sticky attached to it, so
	/// the sticky follows the host.
	/// </summary>
	internal class StickyPosController : LocController
	{
		private readonly PhysicsBody _body;
		private readonly StickyEntity _sticky;
		private readonly Vector2 _localPos;
		private readonly float _startAngle;

		public StickyPosController(PhysicsBody body, StickyEntity sticky, Vector2 localPos, float startAngle)
		{
			_body = body;
			_sticky = sticky;
			_localPos = localPos;
			_startAngle = startAngle;
		}

		override protected void onInitialize()
		{
			isUpdatable = true;
		}

		override protected void onUpdate()
		{
			_sticky.position.vector = _body.toWorldPoint(_localPos);
			_sticky.rotation.angle = _body.rotation.angle + _startAngle;
		}
	}
}
