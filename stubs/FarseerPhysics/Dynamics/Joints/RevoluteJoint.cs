// Stand-in for Farseer's FarseerPhysics.Dynamics.Joints.RevoluteJoint: a pin between two bodies,
// with an optional angle limit and motor.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    public class RevoluteJoint : Joint
    {
        /// <summary>
        /// Limits in radians on JointAngle; equal limits hold the angle fixed.
        /// </summary>
        public bool LimitEnabled { get; set; }
        public float LowerLimit { get; set; }
        public float UpperLimit { get; set; }

        /// <summary>
        /// The motor drives the angular speed of B relative to A (rad/s) with at most
        /// MaxMotorTorque.
        /// </summary>
        public bool MotorEnabled { get; set; }
        public float MotorSpeed { get; set; }
        public float MaxMotorTorque { get; set; }

        private readonly float _referenceAngle;
        private PointConstraint _point;
        private Row _motor;
        private Row _lower;
        private Row _upper;

        public RevoluteJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
            : base(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates)
        {
            _referenceAngle = bodyB.Rotation - bodyA.Rotation;
        }

        public Vector2 LocalAnchorA
        {
            get { return _localAnchorA; }
            set { _localAnchorA = value; }
        }

        public Vector2 LocalAnchorB
        {
            get { return _localAnchorB; }
            set { _localAnchorB = value; }
        }

        /// <summary>
        /// B's rotation relative to A, zero at creation.
        /// </summary>
        public float JointAngle
        {
            get { return BodyB.Rotation - BodyA.Rotation - _referenceAngle; }
        }

        public override Vector2 GetReactionForce(float invDt)
        {
            return invDt * _point.impulse;
        }

        internal override void prepare(float dt, bool warm)
        {
            _point.prepare(BodyA, BodyB, arm(BodyA, _localAnchorA), arm(BodyB, _localAnchorB), Vector2.Zero, 0, 0, float.MaxValue, warm);
            float maxTorque = MotorEnabled ? MaxMotorTorque * dt : 0;
            _motor.prepare(BodyA, BodyB, Vector2.Zero, 1, 1, -MotorSpeed, -maxTorque, maxTorque, warm);
            float angle = JointAngle;
            float limit = LimitEnabled ? float.MaxValue : 0;
            _lower.prepare(BodyA, BodyB, Vector2.Zero, 1, 1, limitBias(angle - LowerLimit, angle < LowerLimit, dt), 0, limit, warm);
            _upper.prepare(BodyA, BodyB, Vector2.Zero, 1, 1, limitBias(angle - UpperLimit, angle > UpperLimit, dt), -limit, 0, warm);
        }

        /// <summary>
        /// The pin is solved apart from the angle limit in this stub; Farseer solves the two
        /// together as one 3 by 3 block while the limit is enabled.
        /// </summary>
        internal override void solve()
        {
            _motor.solve(BodyA, BodyB);
            _lower.solve(BodyA, BodyB);
            _upper.solve(BodyA, BodyB);
            _point.solve(BodyA, BodyB);
        }

        /// <summary>
        /// The anchor error is taken out one world axis after the other here, unlike Farseer, which
        /// solves it as one 2 by 2 system.
        /// </summary>
        internal override void solvePosition()
        {
            float angle = JointAngle;
            if (LimitEnabled && angle < LowerLimit)
            {
                correctAngle(angle - LowerLimit);
            }
            else if (LimitEnabled && angle > UpperLimit)
            {
                correctAngle(angle - UpperLimit);
            }
            correctAnchors();
        }
    }
}
