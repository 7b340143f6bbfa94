/*
 * Given a contact between two physics bodies and the entity that owns one of them, these helpers
 * pick out the other body. They then pick the fixture on each side by comparing that body's
 * boxBody with the contact's FixtureA body. Both fixture helpers call findContactBody first, so
 * all three agree on which side counts as the other.
 */
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Melrelix.Location.Elements;
using Melrelix.Physics.Collision;
using FarseerPhysics.Dynamics;
using Melrelix.Physics;
using FarseerPhysics.Dynamics.Joints;

namespace Melrelix.Utils
{
	internal class ContactUtil
	{
	    public ContactUtil()
	    {
	    }
		
		public static PhysicsBody findContactBody(PhysicsEntity ownerEntity, PhysicsContact contact) {
			// If the owner's body is neither contact body, body1 is returned.
			return ownerEntity.body != contact.body1 ? contact.body1 : contact.body2;
		}
			
		public static Fixture findContactFixture(PhysicsEntity ownerEntity, PhysicsContact contact) {
			var contactBody = findContactBody(ownerEntity, contact);
			var contactFixture = contactBody.boxBody != contact.boxContact.FixtureA.Body ? contact.boxContact.FixtureB : contact.boxContact.FixtureA;
			return contactFixture;
		}
		
		public static Fixture findOwnerContactFixture(PhysicsEntity ownerEntity, PhysicsContact contact) {
			var contactBody = findContactBody(ownerEntity, contact);
			var ownerContactFixture = contactBody.boxBody != contact.boxContact.FixtureA.Body ? contact.boxContact.FixtureA : contact.boxContact.FixtureB;
			return ownerContactFixture;
		}
	}
}
