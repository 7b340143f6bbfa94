// Stand-in for Farseer's FarseerPhysics.Dynamics.Joints.Joint and JointEdge: the common part of
// the joints (bodies, anchors, breakpoint) and the constraint rows they are solved with.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;

namespace FarseerPhysics.Dynamics.Joints
{
    /// <summary>
    /// An entry in a body's joint list; Other is the joint's other body (null for a fixed joint).
    /// </summary>
    public class JointEdge
    {
        public Joint Joint;
        public JointEdge Next;
        internal Body Other;
        internal JointEdge Prev;
    }

    public abstract class Joint
    {
        /// <summary>
        /// The most position error one correction takes out (units or radians).
        /// </summary>
        private const float MAX_CORRECTION = 0.2f;

        /// <summary>
        /// Raised after the joint left the world because its reaction force passed Breakpoint.
        /// </summary>
        public event Action<Joint, float> Broke;

        public Body BodyA { get; private set; }
        public Body BodyB { get; private set; }

        /// <summary>
        /// Whether the two bodies still collide with each other; false by default.
        /// </summary>
        public bool CollideConnected { get; set; }

        /// <summary>
        /// The reaction force above which the joint breaks; unbreakable by default.
        /// </summary>
        public float Breakpoint { get; set; }

        /// <summary>
        /// Anchors in their bodies' frames.
        /// </summary>
        internal Vector2 _localAnchorA;
        internal Vector2 _localAnchorB;

        private readonly JointEdge _edgeA = new JointEdge();
        private readonly JointEdge _edgeB = new JointEdge();
        private int _lastStep;

        /// <summary>
        /// Anchors are body-local, or world points when useWorldCoordinates is set.
        /// </summary>
        protected Joint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates)
        {
            BodyA = bodyA;
            BodyB = bodyB;
            Breakpoint = float.MaxValue;
            _localAnchorA = useWorldCoordinates ? bodyA.GetLocalPoint(anchorA) : anchorA;
            _localAnchorB = useWorldCoordinates ? bodyB.GetLocalPoint(anchorB) : anchorB;
        }

        public Vector2 WorldAnchorA
        {
            get { return BodyA.GetWorldPoint(_localAnchorA); }
        }

        /// <summary>
        /// Setting it moves the anchor on body B (a mouse joint moves its target).
        /// </summary>
        public virtual Vector2 WorldAnchorB
        {
            get { return BodyB.GetWorldPoint(_localAnchorB); }
            set { _localAnchorB = BodyB.GetLocalPoint(value); }
        }

        /// <summary>
        /// The force the joint applied on body B in the last step, given 1 / step.
        /// </summary>
        public abstract Vector2 GetReactionForce(float invDt);

        /// <summary>
        /// Impulses carry over as a first guess only when the joint was solved in the step before.
        /// </summary>
        internal void prepareStep(float dt, int step)
        {
            bool warm = _lastStep == step - 1;
            _lastStep = step;
            prepare(dt, warm);
        }

        /// <summary>
        /// Sets up the joint's rows for a step of dt from the bodies' current places, applying the
        /// last step's impulses first when warm.
        /// </summary>
        internal abstract void prepare(float dt, bool warm);

        /// <summary>
        /// One pass of impulses over the rows.
        /// </summary>
        internal abstract void solve();

        /// <summary>
        /// One pass moving the bodies to take out the position error left after they moved.
        /// </summary>
        internal virtual void solvePosition()
        {
        }

        internal void link()
        {
            _edgeA.Joint = this;
            _edgeA.Other = BodyB;
            BodyA.linkJoint(_edgeA);
            if (BodyB != null)
            {
                _edgeB.Joint = this;
                _edgeB.Other = BodyA;
                BodyB.linkJoint(_edgeB);
            }
        }

        internal void unlink()
        {
            BodyA.unlinkJoint(_edgeA);
            if (BodyB != null)
            {
                BodyB.unlinkJoint(_edgeB);
            }
        }

        internal void raiseBroke(float force)
        {
            if (Broke != null)
            {
                Broke(this, force);
            }
        }

        /// <summary>
        /// The offset of a body-local anchor from the body's centre of mass, in world axes.
        /// </summary>
        protected static Vector2 arm(Body body, Vector2 localAnchor)
        {
            return body._transform.rotate(localAnchor - body._localCenter);
        }

        /// <summary>
        /// From anchor A to anchor B, with each anchor's arm.
        /// </summary>
        protected Vector2 separation(out Vector2 rA, out Vector2 rB)
        {
            rA = arm(BodyA, _localAnchorA);
            rB = arm(BodyB, _localAnchorB);
            return BodyB._center + rB - BodyA._center - rA;
        }

        /// <summary>
        /// Target speed for a one-sided limit at signed distance error: before it is reached, the
        /// speed that would just reach it this step; once passed, no further (the position pass
        /// brings it back).
        /// </summary>
        protected static float limitBias(float error, bool violated, float dt)
        {
            return violated ? 0 : error / dt;
        }

        /// <summary>
        /// Moves the two bodies along one constraint (the same terms as a Row) to remove its
        /// position error.
        /// </summary>
        protected static void correct(Body a, Body b, Vector2 direction, float angularA, float angularB, float error)
        {
            float k = (a._invMass + b._invMass) * direction.LengthSquared() + a._invInertia * angularA * angularA + b._invInertia * angularB * angularB;
            if (k <= 0)
            {
                return;
            }
            float lambda = -MathHelper.Clamp(error, -MAX_CORRECTION, MAX_CORRECTION) / k;
            a._center -= a._invMass * lambda * direction;
            a._angle -= a._invInertia * lambda * angularA;
            a.synchronize();
            b._center += b._invMass * lambda * direction;
            b._angle += b._invInertia * lambda * angularB;
            b.synchronize();
        }

        /// <summary>
        /// Brings two anchors together, one axis after the other.
        /// </summary>
        protected void correctAnchors()
        {
            foreach (var axis in new[] { Vector2.UnitX, Vector2.UnitY })
            {
                Vector2 rA;
                Vector2 rB;
                var error = separation(out rA, out rB);
                correct(BodyA, BodyB, axis, MathUtils.cross(rA, axis), MathUtils.cross(rB, axis), Vector2.Dot(error, axis));
            }
        }

        protected void correctAngle(float error)
        {
            correct(BodyA, BodyB, Vector2.Zero, 1, 1, error);
        }

        /// <summary>
        /// The softness of a spring of the given frequency (Hz) and damping ratio on an effective
        /// mass: gamma is added to the row's inverse mass and biasFactor turns the position error
        /// into a target speed.
        /// </summary>
        protected static void soften(float mass, float frequency, float dampingRatio, float dt, out float gamma, out float biasFactor)
        {
            float omega = MathHelper.TwoPi * frequency;
            float spring = mass * omega * omega;
            float damping = 2 * mass * dampingRatio * omega;
            gamma = dt * (damping + dt * spring);
            gamma = gamma > 0 ? 1 / gamma : 0;
            biasFactor = dt * spring * gamma;
        }
    }

    /// <summary>
    /// One scalar constraint between two bodies: the speed
    /// dot(direction, vB - vA) + angularB * wB - angularA * wA is driven to -bias, with the
    /// summed impulse kept within [lower, upper]. gamma makes it soft.
    /// </summary>
    internal struct Row
    {
        public float impulse;
        private Vector2 _direction;
        private float _angularA;
        private float _angularB;
        private float _mass;
        private float _bias;
        private float _lower;
        private float _upper;
        private float _gamma;

        public void prepare(Body a, Body b, Vector2 direction, float angularA, float angularB, float bias, float lower, float upper, bool warm, float gamma = 0)
        {
            _direction = direction;
            _angularA = angularA;
            _angularB = angularB;
            _bias = bias;
            _lower = lower;
            _upper = upper;
            _gamma = gamma;
            float k = (Body.inverseMass(a) + Body.inverseMass(b)) * direction.LengthSquared() +
                      Body.inverseInertia(a) * angularA * angularA + Body.inverseInertia(b) * angularB * angularB + gamma;
            _mass = k > 0 ? 1 / k : 0;
            impulse = warm ? MathHelper.Clamp(impulse, lower, upper) : 0;
            apply(a, b, impulse);
        }

        public void solve(Body a, Body b)
        {
            float speed = Vector2.Dot(_direction, b._linearVelocity - a._linearVelocity) + _angularB * b._angularVelocity - _angularA * a._angularVelocity;
            float old = impulse;
            impulse = MathHelper.Clamp(old - _mass * (speed + _bias + _gamma * old), _lower, _upper);
            apply(a, b, impulse - old);
        }

        private void apply(Body a, Body b, float change)
        {
            a._linearVelocity -= a._invMass * change * _direction;
            a._angularVelocity -= a._invInertia * change * _angularA;
            b._linearVelocity += b._invMass * change * _direction;
            b._angularVelocity += b._invInertia * change * _angularB;
        }
    }

    /// <summary>
    /// Two anchor points held together (body a may be null: the fixed world). The error is turned
    /// into a target speed by biasFactor; gamma makes it soft; the summed impulse is capped at
    /// maxImpulse. When warm, the last step's impulse is applied first.
    /// </summary>
    internal struct PointConstraint
    {
        public Vector2 impulse;
        private Vector2 _rA;
        private Vector2 _rB;
        private Vector2 _bias;
        private float _maxImpulse;
        private float _gamma;
        private float _inverse11;
        private float _inverse12;
        private float _inverse22;

        public void prepare(Body a, Body b, Vector2 rA, Vector2 rB, Vector2 error, float biasFactor, float gamma, float maxImpulse, bool warm)
        {
            _rA = rA;
            _rB = rB;
            _bias = biasFactor * error;
            _gamma = gamma;
            float m = Body.inverseMass(a) + Body.inverseMass(b);
            float iA = Body.inverseInertia(a);
            float iB = Body.inverseInertia(b);
            float k11 = m + iA * rA.Y * rA.Y + iB * rB.Y * rB.Y + gamma;
            float k12 = -iA * rA.X * rA.Y - iB * rB.X * rB.Y;
            float k22 = m + iA * rA.X * rA.X + iB * rB.X * rB.X + gamma;
            float det = k11 * k22 - k12 * k12;
            det = det != 0 ? 1 / det : 0;
            _inverse11 = det * k22;
            _inverse12 = -det * k12;
            _inverse22 = det * k11;
            _maxImpulse = maxImpulse;
            if (!warm)
            {
                impulse = Vector2.Zero;
            }
            clamp();
            Body.applyImpulse(a, rA, -impulse);
            Body.applyImpulse(b, rB, impulse);
        }

        private void clamp()
        {
            if (impulse.LengthSquared() > _maxImpulse * _maxImpulse)
            {
                impulse *= _maxImpulse / impulse.Length();
            }
        }

        public void solve(Body a, Body b)
        {
            var speed = Body.velocityAt(b, _rB) - Body.velocityAt(a, _rA) + _bias + _gamma * impulse;
            var old = impulse;
            impulse -= new Vector2(_inverse11 * speed.X + _inverse12 * speed.Y, _inverse12 * speed.X + _inverse22 * speed.Y);
            clamp();
            var change = impulse - old;
            Body.applyImpulse(a, _rA, -change);
            Body.applyImpulse(b, _rB, change);
        }
    }
}
