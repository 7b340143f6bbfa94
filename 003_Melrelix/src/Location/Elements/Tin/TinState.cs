/*
 * Counts tin hits. On initialization it turns on collision detection for the tin's body and
 * subscribes to its contacts, and it unsubscribes on dispose. A contact with a character during
 * GAME behaviour pushes the tin achievement.
 */
using Melrelix.Location.Abstracts;
using Melrelix.Location.Elements.Char;
using Melrelix.Physics;
using Melrelix.Physics.Collision;

namespace Melrelix.Location.Elements.Tin
{
	internal class TinState : PhysicsEntityState
	{
		public TinState()
		{
		}
		
		override protected void onInitialize()
		{
			physicsEntity.body.collideDetection = true;
			physicsEntity.body.onCollision += onCollision;
		}

		override protected void onDispose()
		{
			physicsEntity.body.onCollision -= onCollision;
		}
		
		private void onCollision(PhysicsContact contact)
		{
			if(loc.behaviour != LocBehaviour.GAME)
				return;
			
			var collideEntity = findContactEntity(contact);

			if(collideEntity is CharEntity)
				appData.achievements.pushTin();
		
		}

		private PhysicsEntity findContactEntity(PhysicsContact contact)
		{
			// Picks whichever contact body is not the tin's own and casts its parent to
			// PhysicsEntity.
			return (PhysicsEntity)(contact.body1 != physicsEntity.body ? contact.body1.parent : contact.body2.parent);
		}
	}
}
