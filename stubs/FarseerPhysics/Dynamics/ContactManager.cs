// Stand-in for Farseer's FarseerPhysics.Dynamics.ContactManager: finds the fixture pairs whose
// boxes overlap, keeps their contacts and raises begin and end of touching.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics.Contacts;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Returning false leaves the contact without response.
    /// </summary>
    public delegate bool BeginContactDelegate(Contact contact);

    public delegate void EndContactDelegate(Contact contact);

    public class ContactManager
    {
        /// <summary>
        /// Fixture boxes grow by this much, so contacts exist a little before their fixtures touch.
        /// </summary>
        private const float MARGIN = 0.1f;

        public BeginContactDelegate BeginContact;
        public EndContactDelegate EndContact;

        /// <summary>
        /// In creation order, which keeps steps the same from run to run.
        /// </summary>
        internal readonly List<Contact> _contacts = new List<Contact>();
        private readonly Dictionary<long, Contact> _pairs = new Dictionary<long, Contact>();

        internal ContactManager()
        {
        }

        /// <summary>
        /// Makes contacts for new overlapping pairs, then updates every contact, raising begin and
        /// end events. Handlers may change the world: contacts they end are skipped.
        /// </summary>
        internal void update(List<Body> bodies)
        {
            var margin = new Vector2(MARGIN, MARGIN);
            foreach (var body in bodies)
            {
                foreach (var fixture in body.FixtureList)
                {
                    fixture._aabb = fixture.computeAABB();
                    fixture._aabb.LowerBound -= margin;
                    fixture._aabb.UpperBound += margin;
                }
            }
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    if (!bodiesMeet(bodies[i], bodies[j]))
                    {
                        continue;
                    }
                    foreach (var a in bodies[i].FixtureList)
                    {
                        foreach (var b in bodies[j].FixtureList)
                        {
                            if (fixturesMeet(a, b) && !_pairs.ContainsKey(key(a, b)))
                            {
                                create(a, b);
                            }
                        }
                    }
                }
            }
            foreach (var contact in _contacts.ToArray())
            {
                if (contact._destroyed)
                {
                    continue;
                }
                if (!bodiesMeet(contact.FixtureA.Body, contact.FixtureB.Body) || !fixturesMeet(contact.FixtureA, contact.FixtureB))
                {
                    destroy(contact);
                    continue;
                }
                bool wasTouching = contact.IsTouching;
                contact.evaluate();
                if (!wasTouching && contact.IsTouching)
                {
                    raiseBegin(contact);
                }
                else if (wasTouching && !contact.IsTouching)
                {
                    raiseEnd(contact);
                }
            }
        }

        /// <summary>
        /// Ends the contacts of a body, or only those of one of its fixtures.
        /// </summary>
        internal void destroyContactsOf(Body body, Fixture fixture)
        {
            var contacts = new List<Contact>();
            for (var edge = body.ContactList; edge != null; edge = edge.Next)
            {
                if (fixture == null || edge.Contact.FixtureA == fixture || edge.Contact.FixtureB == fixture)
                {
                    contacts.Add(edge.Contact);
                }
            }
            foreach (var contact in contacts)
            {
                destroy(contact);
            }
        }

        /// <summary>
        /// Two bodies meet when one is dynamic and no joint between them forbids it.
        /// </summary>
        private static bool bodiesMeet(Body a, Body b)
        {
            return (a.BodyType == BodyType.Dynamic || b.BodyType == BodyType.Dynamic) && a.collidesWithBody(b);
        }

        private static bool fixturesMeet(Fixture a, Fixture b)
        {
            return a.accepts(b) && a._aabb.overlaps(ref b._aabb);
        }

        private static long key(Fixture a, Fixture b)
        {
            return a._id < b._id ? ((long)a._id << 32) | (uint)b._id : ((long)b._id << 32) | (uint)a._id;
        }

        private void create(Fixture a, Fixture b)
        {
            var contact = new Contact(a, b);
            _contacts.Add(contact);
            _pairs[key(a, b)] = contact;
            contact.FixtureA.Body.linkContact(contact._edgeA);
            contact.FixtureB.Body.linkContact(contact._edgeB);
        }

        private void destroy(Contact contact)
        {
            if (contact._destroyed)
            {
                return;
            }
            contact._destroyed = true;
            _contacts.Remove(contact);
            _pairs.Remove(key(contact.FixtureA, contact.FixtureB));
            contact.FixtureA.Body.unlinkContact(contact._edgeA);
            contact.FixtureB.Body.unlinkContact(contact._edgeB);
            if (contact.IsTouching)
            {
                contact.stopTouching();
                raiseEnd(contact);
            }
        }

        /// <summary>
        /// Each body's OnCollision, then BeginContact; a handler may end the contact at once.
        /// </summary>
        private void raiseBegin(Contact contact)
        {
            var a = contact.FixtureA;
            var b = contact.FixtureB;
            contact._enabled = a.Body.raiseCollision(a, b, contact);
            if (!contact._destroyed)
            {
                contact._enabled &= b.Body.raiseCollision(b, a, contact);
            }
            if (!contact._destroyed && BeginContact != null)
            {
                contact._enabled &= BeginContact(contact);
            }
        }

        private void raiseEnd(Contact contact)
        {
            var a = contact.FixtureA;
            var b = contact.FixtureB;
            a.Body.raiseSeparation(a, b);
            b.Body.raiseSeparation(b, a);
            if (EndContact != null)
            {
                EndContact(contact);
            }
        }
    }
}
