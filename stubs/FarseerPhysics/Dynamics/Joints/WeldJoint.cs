// Stand-in for Farseer's FarseerPhysics.Dynamics.Joints.WeldJoint: holds two bodies at their
// relative place and angle of creation.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    public class WeldJoint : Joint
    {
        private readonly float _referenceAngle;
        private PointConstraint _point;
        private Row _angle;

        public WeldJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
            : base(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates)
        {
            _referenceAngle = bodyB.Rotation - bodyA.Rotation;
        }

        public override Vector2 GetReactionForce(float invDt)
        {
            return invDt * _point.impulse;
        }

        /// <summary>
        /// Gamma and bias are zero, so this weld is always rigid, while Farseer's WeldJoint can be
        /// made soft through FrequencyHz and DampingRatio.
        /// </summary>
        internal override void prepare(float dt, bool warm)
        {
            _point.prepare(BodyA, BodyB, arm(BodyA, _localAnchorA), arm(BodyB, _localAnchorB), Vector2.Zero, 0, 0, float.MaxValue, warm);
            _angle.prepare(BodyA, BodyB, Vector2.Zero, 1, 1, 0, float.MinValue, float.MaxValue, warm);
        }

        internal override void solve()
        {
            _angle.solve(BodyA, BodyB);
            _point.solve(BodyA, BodyB);
        }

        internal override void solvePosition()
        {
            correctAngle(BodyB.Rotation - BodyA.Rotation - _referenceAngle);
            correctAnchors();
        }
    }
}
