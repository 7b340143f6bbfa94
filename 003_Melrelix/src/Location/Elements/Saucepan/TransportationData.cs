/*
 * Bundles a physics body, the impulse meant for it and an integer time to execute.
 */
using Microsoft.Xna.Framework;
using Melrelix.Physics;

namespace Melrelix.Location.Elements.Saucepan
{
	struct TransportationData {
		public PhysicsBody body;
		public Vector2 impulse;
		public int timeToExecute;
	}
}
