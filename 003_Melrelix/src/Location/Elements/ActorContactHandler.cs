/*
 * Connects an actor's physics entity to the world contact listener chosen by an entity tag and a
 * contact tag. It also offers helpers that tell the actor's side of a contact from the other side.
 * Subscription follows ActorHandler.isActive, which calls addListeners and removeListeners;
 * subclasses override onContact and onSeparation to react.
 */
using FarseerPhysics.Dynamics;
using Melrelix.Location.Abstracts;
using Melrelix.Physics;
using Melrelix.Physics.Collision;

namespace Melrelix.Location.Elements
{
    internal class ActorContactHandler: ActorHandler
    {
        protected string contactTag;
        protected PhysicsEntity physicsEntity;
        protected string entityTag;

        public ActorContactHandler(PhysicsEntity entity, string entityTag, string contactTag): base(entity)
        {
            this.contactTag = contactTag;
            this.entityTag = entityTag;

            physicsEntity = entity;
        }

        protected PhysicsBody findContactBody(PhysicsContact contact)
        {
            // Returns the body that is not this entity's. If neither body1 nor body2 matches,
            // body1 is returned.
            return physicsEntity.body != contact.body1 ? contact.body1 : contact.body2;
        }

        protected Fixture findContactFixture(PhysicsContact contact)
        {
            var contactBody = findContactBody(contact);

            // Picks the Farseer fixture whose body is the other body's boxBody, that is, the
            // fixture that does not belong to the actor.
            return contactBody.boxBody != contact.boxContact.FixtureA.Body ? contact.boxContact.FixtureB : contact.boxContact.FixtureA;
        }

        protected Fixture findActorContactFixture(PhysicsContact contact)
        {
            var contactBody = findContactBody(contact);

            // Mirror of findContactFixture: it returns the fixture left after the other body's
            // fixture is excluded, which is the actor's own.
            return contactBody.boxBody != contact.boxContact.FixtureA.Body ? contact.boxContact.FixtureA : contact.boxContact.FixtureB;
        }

        protected override void addListeners()
        {
            // removeListeners must use the same tag pair, or the handler stays subscribed to the
            // world listener.
            LocController.loc.world.getContactListener(entityTag, contactTag).onContact += onContact;
            LocController.loc.world.getContactListener(entityTag, contactTag).onSeparation += onSeparation;
        }

        protected override void removeListeners()
        {
            LocController.loc.world.getContactListener(entityTag, contactTag).onContact -= onContact;
            LocController.loc.world.getContactListener(entityTag, contactTag).onSeparation -= onSeparation;
        }

        protected virtual void onContact(PhysicsContact contact)
        {
        }

        protected virtual void onSeparation(PhysicsContact contact)
        {
        }
    }
}
