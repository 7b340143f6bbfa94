// Stand-in for Farseer's FarseerPhysics.Dynamics.Contacts.Contact and ContactEdge: a pair of
// fixtures whose boxes overlap, whether they touch, and the impulses that keep them apart.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;

namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>
    /// An entry in a body's contact list.
    /// </summary>
    public class ContactEdge
    {
        public Contact Contact;
        public ContactEdge Next;
        internal ContactEdge Prev;
    }

    public class Contact
    {
        /// <summary>
        /// How far bodies may sink before the solver pushes them apart, the share of the depth it
        /// removes per step, and the closing speed below which nothing bounces.
        /// </summary>
        private const float SLOP = 0.005f;
        private const float BAUMGARTE = 0.2f;
        private const float BOUNCE_THRESHOLD = 1.0f;

        /// <summary>
        /// An edge comes before a polygon, a polygon before a circle; equal kinds go by creation.
        /// </summary>
        public Fixture FixtureA { get; private set; }
        public Fixture FixtureB { get; private set; }
        public Manifold Manifold;
        public bool IsTouching { get; private set; }

        internal ContactEdge _edgeA = new ContactEdge();
        internal ContactEdge _edgeB = new ContactEdge();
        /// <summary>
        /// False when a begin handler returned false: the contact then gives no response.
        /// </summary>
        internal bool _enabled = true;
        internal bool _destroyed;

        private readonly ContactPoints _geometry = new ContactPoints();
        private readonly PointState[] _states = new PointState[2];
        private Vector2 _tangent;
        private float _friction;
        private int _lastSolvedStep;
        private int _lastPointCount;

        private struct PointState
        {
            public Vector2 rA;
            public Vector2 rB;
            public float normalMass;
            public float tangentMass;
            public float bias;
            public float normalImpulse;
            public float tangentImpulse;
        }

        internal Contact(Fixture a, Fixture b)
        {
            if (rank(b) < rank(a) || (rank(b) == rank(a) && b._id < a._id))
            {
                var swap = a;
                a = b;
                b = swap;
            }
            FixtureA = a;
            FixtureB = b;
            _edgeA.Contact = this;
            _edgeB.Contact = this;
        }

        private static int rank(Fixture fixture)
        {
            switch (fixture.Shape.ShapeType)
            {
                case ShapeType.Edge: return 0;
                case ShapeType.Polygon: return 1;
                default: return 2;
            }
        }

        /// <summary>
        /// Works out whether the shapes touch now and fills the manifold.
        /// </summary>
        internal void evaluate()
        {
            var xfA = FixtureA.Body._transform;
            var xfB = FixtureB.Body._transform;
            Collide.shapes(FixtureA.Shape, ref xfA, FixtureB.Shape, ref xfB, _geometry);
            IsTouching = _geometry.count > 0;
            if (IsTouching)
            {
                Manifold.LocalNormal = xfA.rotateBack(_geometry.normal);
                Manifold.LocalPoint = xfA.toLocal(_geometry.points[0]);
            }
        }

        internal void stopTouching()
        {
            IsTouching = false;
        }

        /// <summary>
        /// Whether the solver must keep the bodies apart; not once a joint made in this step's
        /// contact events keeps them from colliding.
        /// </summary>
        internal bool isSolid
        {
            get { return IsTouching && _enabled && !FixtureA.IsSensor && !FixtureB.IsSensor && FixtureA.Body.collidesWithBody(FixtureB.Body); }
        }

        /// <summary>
        /// Sets up each point's effective masses and target separating speed: a bounce when
        /// closing fast, else enough to take the sinking out. A contact solved in the step before
        /// with as many points starts from its impulses.
        /// </summary>
        internal void prepare(float invDt, int step)
        {
            bool warm = _lastSolvedStep == step - 1 && _lastPointCount == _geometry.count;
            _lastSolvedStep = step;
            _lastPointCount = _geometry.count;
            var a = FixtureA.Body;
            var b = FixtureB.Body;
            var normal = _geometry.normal;
            _tangent = new Vector2(-normal.Y, normal.X);
            _friction = (float)Math.Sqrt(FixtureA.Friction * FixtureB.Friction);
            float restitution = Math.Max(FixtureA.Restitution, FixtureB.Restitution);
            for (int i = 0; i < _geometry.count; i++)
            {
                var state = new PointState();
                state.rA = _geometry.points[i] - a._center;
                state.rB = _geometry.points[i] - b._center;
                state.normalMass = effectiveMass(a, b, state.rA, state.rB, normal);
                state.tangentMass = effectiveMass(a, b, state.rA, state.rB, _tangent);
                float closing = Vector2.Dot(Body.velocityAt(b, state.rB) - Body.velocityAt(a, state.rA), normal);
                float bounce = closing < -BOUNCE_THRESHOLD ? -restitution * closing : 0;
                state.bias = Math.Max(bounce, BAUMGARTE * invDt * Math.Max(_geometry.depths[i] - SLOP, 0));
                if (warm)
                {
                    state.normalImpulse = _states[i].normalImpulse;
                    state.tangentImpulse = _states[i].tangentImpulse;
                    apply(a, b, state, state.normalImpulse * normal + state.tangentImpulse * _tangent);
                }
                _states[i] = state;
            }
        }

        private static float effectiveMass(Body a, Body b, Vector2 rA, Vector2 rB, Vector2 direction)
        {
            float crossA = MathUtils.cross(rA, direction);
            float crossB = MathUtils.cross(rB, direction);
            float k = a._invMass + b._invMass + a._invInertia * crossA * crossA + b._invInertia * crossB * crossB;
            return k > 0 ? 1 / k : 0;
        }

        /// <summary>
        /// One pass: friction within the cone of the normal impulse so far, then the normal
        /// impulse, which only pushes.
        /// </summary>
        internal void solve()
        {
            var a = FixtureA.Body;
            var b = FixtureB.Body;
            var normal = _geometry.normal;
            for (int i = 0; i < _geometry.count; i++)
            {
                var s = _states[i];
                float tangentSpeed = Vector2.Dot(Body.velocityAt(b, s.rB) - Body.velocityAt(a, s.rA), _tangent);
                float maxFriction = _friction * s.normalImpulse;
                float tangentImpulse = MathHelper.Clamp(s.tangentImpulse - s.tangentMass * tangentSpeed, -maxFriction, maxFriction);
                apply(a, b, s, (tangentImpulse - s.tangentImpulse) * _tangent);
                s.tangentImpulse = tangentImpulse;

                float normalSpeed = Vector2.Dot(Body.velocityAt(b, s.rB) - Body.velocityAt(a, s.rA), normal);
                float normalImpulse = Math.Max(s.normalImpulse - s.normalMass * (normalSpeed - s.bias), 0);
                apply(a, b, s, (normalImpulse - s.normalImpulse) * normal);
                s.normalImpulse = normalImpulse;
                _states[i] = s;
            }
        }

        private static void apply(Body a, Body b, PointState s, Vector2 impulse)
        {
            Body.applyImpulse(a, s.rA, -impulse);
            Body.applyImpulse(b, s.rB, impulse);
        }
    }
}
