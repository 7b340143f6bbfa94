// Stand-in for Farseer's FarseerPhysics.Dynamics.Joints.PrismaticJoint: body B slides along an
// axis fixed in body A, without turning, with an optional translation limit and motor.
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;

namespace FarseerPhysics.Dynamics.Joints
{
    public class PrismaticJoint : Joint
    {
        /// <summary>
        /// Limits on JointTranslation.
        /// </summary>
        public bool LimitEnabled { get; set; }
        public float LowerLimit { get; set; }
        public float UpperLimit { get; set; }

        /// <summary>
        /// The motor drives the sliding speed along the axis with at most MaxMotorForce.
        /// </summary>
        public bool MotorEnabled { get; set; }
        public float MotorSpeed { get; set; }
        public float MaxMotorForce { get; set; }

        private readonly Vector2 _localAxis;
        private readonly float _referenceAngle;
        private Vector2 _axis;
        private Vector2 _perpendicular;
        private Row _sideways;
        private Row _angle;
        private Row _motor;
        private Row _lower;
        private Row _upper;

        /// <summary>
        /// axis is a world direction at creation; it then turns with body A.
        /// </summary>
        public PrismaticJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, Vector2 axis, bool useWorldCoordinates = false)
            : base(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates)
        {
            _localAxis = bodyA._transform.rotateBack(Vector2.Normalize(axis));
            _referenceAngle = bodyB.Rotation - bodyA.Rotation;
        }

        /// <summary>
        /// How far anchor B lies from anchor A along the axis.
        /// </summary>
        public float JointTranslation
        {
            get { return Vector2.Dot(BodyA._transform.rotate(_localAxis), WorldAnchorB - WorldAnchorA); }
        }

        public override Vector2 GetReactionForce(float invDt)
        {
            return invDt * (_sideways.impulse * _perpendicular + (_motor.impulse + _lower.impulse + _upper.impulse) * _axis);
        }

        internal override void prepare(float dt, bool warm)
        {
            Vector2 rA;
            Vector2 rB;
            var d = separation(out rA, out rB);
            _axis = BodyA._transform.rotate(_localAxis);
            _perpendicular = new Vector2(-_axis.Y, _axis.X);
            _sideways.prepare(BodyA, BodyB, _perpendicular, MathUtils.cross(d + rA, _perpendicular), MathUtils.cross(rB, _perpendicular), 0, float.MinValue, float.MaxValue, warm);
            _angle.prepare(BodyA, BodyB, Vector2.Zero, 1, 1, 0, float.MinValue, float.MaxValue, warm);

            float angularA = MathUtils.cross(d + rA, _axis);
            float angularB = MathUtils.cross(rB, _axis);
            float maxForce = MotorEnabled ? MaxMotorForce * dt : 0;
            _motor.prepare(BodyA, BodyB, _axis, angularA, angularB, -MotorSpeed, -maxForce, maxForce, warm);
            float translation = Vector2.Dot(_axis, d);
            float limit = LimitEnabled ? float.MaxValue : 0;
            _lower.prepare(BodyA, BodyB, _axis, angularA, angularB, limitBias(translation - LowerLimit, translation < LowerLimit, dt), 0, limit, warm);
            _upper.prepare(BodyA, BodyB, _axis, angularA, angularB, limitBias(translation - UpperLimit, translation > UpperLimit, dt), -limit, 0, warm);
        }

        /// <summary>
        /// The motor, limit, sideways and angle rows are each solved on their own in turn in this
        /// stub, while Farseer solves the sideways, angle and limit parts together as one block.
        /// </summary>
        internal override void solve()
        {
            _motor.solve(BodyA, BodyB);
            _lower.solve(BodyA, BodyB);
            _upper.solve(BodyA, BodyB);
            _sideways.solve(BodyA, BodyB);
            _angle.solve(BodyA, BodyB);
        }

        /// <summary>
        /// Errors are corrected one constraint at a time here, each capped at the same 0.2, while
        /// Farseer corrects them together and caps linear and angular corrections with separate
        /// settings.
        /// </summary>
        internal override void solvePosition()
        {
            Vector2 rA;
            Vector2 rB;
            var d = separation(out rA, out rB);
            var axis = BodyA._transform.rotate(_localAxis);
            var perpendicular = new Vector2(-axis.Y, axis.X);
            correct(BodyA, BodyB, perpendicular, MathUtils.cross(d + rA, perpendicular), MathUtils.cross(rB, perpendicular), Vector2.Dot(perpendicular, d));
            correctAngle(BodyB.Rotation - BodyA.Rotation - _referenceAngle);
            float translation = JointTranslation;
            if (LimitEnabled && (translation < LowerLimit || translation > UpperLimit))
            {
                d = separation(out rA, out rB);
                axis = BodyA._transform.rotate(_localAxis);
                float limit = translation < LowerLimit ? LowerLimit : UpperLimit;
                correct(BodyA, BodyB, axis, MathUtils.cross(d + rA, axis), MathUtils.cross(rB, axis), translation - limit);
            }
        }
    }
}
