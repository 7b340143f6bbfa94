/*
 * Pins a thorn to a physics body. Each update maps a stored local point through the body's
 * transform and sets the thorn's angle to the body's angle plus a fixed start offset.
 */
using Melrelix.Location.Abstracts;
using Melrelix.Physics;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Thorn
{
	internal class ThornPosController : LocController
	{
		private readonly PhysicsBody _body;
		private readonly ThornEntity _thorn;
		private readonly Vector2 _localPos;
		private readonly float _startAngle;
		
		public ThornPosController(PhysicsBody body, ThornEntity thorn, Vector2 localPos, float startAngle)
		{
			_body = body;
			_thorn = thorn;
			_localPos = localPos;
			_startAngle = startAngle;
		}

		override protected void onInitialize()
		{
			base.onInitialize();
			// Updates are turned on here and never turned off.
			isUpdatable = true;			
		}

		override protected void onUpdate()
		{
			base.onUpdate();

			_thorn.position.vector = _body.toWorldPoint(_localPos);
			_thorn.rotation.angle = _body.rotation.angle + _startAngle;
		}
	}
}
