// Stand-in for Farseer's FarseerPhysics.Dynamics.Body and BodyType: a rigid body with its
// fixtures, mass, motion and the lists of its joints and contacts.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Dynamics
{
    /// <summary>
    /// Static bodies never move; kinematic bodies move at their set velocity and nothing pushes
    /// them; dynamic bodies feel gravity, contacts and joints.
    /// </summary>
    public enum BodyType
    {
        Static,
        Kinematic,
        Dynamic
    }

    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);

    public class Body
    {
        /// <summary>
        /// Raised when a fixture of this body starts touching another; fixtureA is this body's.
        /// Returning false leaves the contact without response.
        /// </summary>
        public event OnCollisionEventHandler OnCollision;

        /// <summary>
        /// Raised when a fixture of this body stops touching another; fixtureA is this body's.
        /// </summary>
        public event OnSeparationEventHandler OnSeparation;

        public object UserData { get; set; }
        public List<Fixture> FixtureList { get; private set; }
        public float LinearDamping { get; set; }
        public float AngularDamping { get; set; }

        /// <summary>
        /// Kept for callers; this stand-in has no continuous collision, which the game's body
        /// sizes and speeds do not need.
        /// </summary>
        public bool IsBullet { get; set; }

        internal World _world;
        internal Vector2 _position;
        internal float _angle;
        /// <summary>Centre of mass, in the body's frame and in the world.</summary>
        internal Vector2 _localCenter;
        internal Vector2 _center;
        internal Vector2 _linearVelocity;
        internal float _angularVelocity;
        internal float _mass;
        internal float _invMass;
        internal float _invInertia;
        internal JointEdge _jointList;
        internal ContactEdge _contactList;
        /// <summary>The place of the origin, kept with the angle's cosine and sine.</summary>
        internal Transform _transform;

        private BodyType _bodyType = BodyType.Static;

        /// <summary>
        /// Adds a static body without fixtures to the world.
        /// </summary>
        public Body(World world, Vector2 position = default, float rotation = 0, object userData = null)
        {
            _world = world;
            FixtureList = new List<Fixture>();
            UserData = userData;
            SetTransform(position, rotation);
            world.addBody(this);
        }

        public BodyType BodyType
        {
            get { return _bodyType; }
            set
            {
                if (_bodyType == value)
                {
                    return;
                }
                _bodyType = value;
                if (value == BodyType.Static)
                {
                    _linearVelocity = Vector2.Zero;
                    _angularVelocity = 0;
                }
                ResetMassData();
            }
        }

        /// <summary>
        /// Bodies never sleep in this stand-in, so a body is always awake.
        /// </summary>
        public bool Awake
        {
            get { return true; }
            set { }
        }

        public bool IsSensor
        {
            set
            {
                foreach (var fixture in FixtureList)
                {
                    fixture.IsSensor = value;
                }
            }
        }

        public Category CollisionCategories
        {
            set
            {
                foreach (var fixture in FixtureList)
                {
                    fixture.CollisionCategories = value;
                }
            }
        }

        public Category CollidesWith
        {
            set
            {
                foreach (var fixture in FixtureList)
                {
                    fixture.CollidesWith = value;
                }
            }
        }

        /// <summary>
        /// Of the centre of mass. A static body keeps zero.
        /// </summary>
        public Vector2 LinearVelocity
        {
            get { return _linearVelocity; }
            set
            {
                if (_bodyType != BodyType.Static)
                {
                    _linearVelocity = value;
                }
            }
        }

        public float AngularVelocity
        {
            get { return _angularVelocity; }
            set
            {
                if (_bodyType != BodyType.Static)
                {
                    _angularVelocity = value;
                }
            }
        }

        /// <summary>
        /// The body origin in the world.
        /// </summary>
        public Vector2 Position
        {
            get { return _position; }
            set { SetTransform(value, _angle); }
        }

        public float Rotation
        {
            get { return _angle; }
            set { SetTransform(_position, value); }
        }

        public Vector2 WorldCenter
        {
            get { return _center; }
        }

        /// <summary>
        /// Zero for static and kinematic bodies.
        /// </summary>
        public float Mass
        {
            get { return _mass; }
        }

        public JointEdge JointList
        {
            get { return _jointList; }
        }

        /// <summary>
        /// The contacts of this body whose fixtures' boxes overlap, touching or not.
        /// </summary>
        public ContactEdge ContactList
        {
            get { return _contactList; }
        }

        /// <summary>
        /// Moves the body at once: queries and point tests see the new place before the next step.
        /// </summary>
        public void SetTransform(Vector2 position, float rotation)
        {
            _position = position;
            _angle = rotation;
            _transform = new Transform(position, rotation);
            _center = _transform.toWorld(_localCenter);
        }

        public Fixture CreateFixture(Shape shape, object userData = null)
        {
            var fixture = new Fixture(this, shape, userData, _world.nextFixtureId());
            FixtureList.Add(fixture);
            ResetMassData();
            return fixture;
        }

        /// <summary>
        /// Ends the fixture's contacts (raising EndContact for touching ones) and removes it.
        /// </summary>
        public void DestroyFixture(Fixture fixture)
        {
            _world.ContactManager.destroyContactsOf(this, fixture);
            FixtureList.Remove(fixture);
            ResetMassData();
        }

        /// <summary>
        /// Stops the body: both velocities become zero.
        /// </summary>
        public void ResetDynamics()
        {
            _linearVelocity = Vector2.Zero;
            _angularVelocity = 0;
        }

        /// <summary>
        /// Recomputes mass, centre of mass and inertia from the fixtures' shapes and densities.
        /// A dynamic body without mass weighs 1.
        /// </summary>
        public void ResetMassData()
        {
            _mass = 0;
            _invMass = 0;
            _invInertia = 0;
            var oldCenter = _center;
            var localCenter = Vector2.Zero;
            float inertia = 0;
            if (_bodyType == BodyType.Dynamic)
            {
                foreach (var fixture in FixtureList)
                {
                    float mass;
                    Vector2 center;
                    float fixtureInertia;
                    fixture.Shape.computeMass(out mass, out center, out fixtureInertia);
                    _mass += mass;
                    localCenter += mass * center;
                    inertia += fixtureInertia;
                }
                if (_mass > 0)
                {
                    localCenter /= _mass;
                }
                else
                {
                    _mass = 1;
                }
                _invMass = 1 / _mass;
                // Inertia about the centre of mass.
                inertia -= _mass * localCenter.LengthSquared();
                if (inertia > 0)
                {
                    _invInertia = 1 / inertia;
                }
            }
            _localCenter = localCenter;
            _center = _transform.toWorld(localCenter);
            // The centre moved: keep the velocity of the material points.
            _linearVelocity += MathUtils.cross(_angularVelocity, _center - oldCenter);
        }

        /// <summary>
        /// Adds the impulse at the centre of mass; only a dynamic body takes it.
        /// </summary>
        public void ApplyLinearImpulse(Vector2 impulse)
        {
            _linearVelocity += _invMass * impulse;
        }

        public Vector2 GetWorldPoint(Vector2 localPoint)
        {
            return _transform.toWorld(localPoint);
        }

        public Vector2 GetLocalPoint(Vector2 worldPoint)
        {
            return _transform.toLocal(worldPoint);
        }

        internal bool raiseCollision(Fixture own, Fixture other, Contact contact)
        {
            return OnCollision == null || OnCollision(own, other, contact);
        }

        internal void raiseSeparation(Fixture own, Fixture other)
        {
            if (OnSeparation != null)
            {
                OnSeparation(own, other);
            }
        }

        /// <summary>
        /// Moves the centre by its velocity over dt and places the origin after it.
        /// </summary>
        internal void integrate(float dt)
        {
            _center += dt * _linearVelocity;
            _angle += dt * _angularVelocity;
            synchronize();
        }

        /// <summary>
        /// Places the origin after the centre of mass and the angle.
        /// </summary>
        internal void synchronize()
        {
            _transform = new Transform(Vector2.Zero, _angle);
            _position = _center - _transform.rotate(_localCenter);
            _transform.position = _position;
        }

        /// <summary>
        /// False when a joint between the two bodies keeps them from colliding.
        /// </summary>
        internal bool collidesWithBody(Body other)
        {
            for (var edge = _jointList; edge != null; edge = edge.Next)
            {
                if (edge.Other == other && !edge.Joint.CollideConnected)
                {
                    return false;
                }
            }
            return true;
        }

        internal void linkJoint(JointEdge edge)
        {
            edge.Next = _jointList;
            if (_jointList != null)
            {
                _jointList.Prev = edge;
            }
            _jointList = edge;
        }

        internal void unlinkJoint(JointEdge edge)
        {
            if (edge.Prev != null)
            {
                edge.Prev.Next = edge.Next;
            }
            else
            {
                _jointList = edge.Next;
            }
            if (edge.Next != null)
            {
                edge.Next.Prev = edge.Prev;
            }
        }

        internal void linkContact(ContactEdge edge)
        {
            edge.Next = _contactList;
            if (_contactList != null)
            {
                _contactList.Prev = edge;
            }
            _contactList = edge;
        }

        internal void unlinkContact(ContactEdge edge)
        {
            if (edge.Prev != null)
            {
                edge.Prev.Next = edge.Next;
            }
            else
            {
                _contactList = edge.Next;
            }
            if (edge.Next != null)
            {
                edge.Next.Prev = edge.Prev;
            }
        }

        /// <summary>
        /// The velocity of the point at offset r from the centre; a missing body is the fixed
        /// world.
        /// </summary>
        internal static Vector2 velocityAt(Body body, Vector2 r)
        {
            return body == null ? Vector2.Zero : body._linearVelocity + MathUtils.cross(body._angularVelocity, r);
        }

        internal static void applyImpulse(Body body, Vector2 r, Vector2 impulse)
        {
            if (body != null)
            {
                body._linearVelocity += body._invMass * impulse;
                body._angularVelocity += body._invInertia * MathUtils.cross(r, impulse);
            }
        }

        internal static float inverseMass(Body body)
        {
            return body == null ? 0 : body._invMass;
        }

        internal static float inverseInertia(Body body)
        {
            return body == null ? 0 : body._invInertia;
        }
    }
}
