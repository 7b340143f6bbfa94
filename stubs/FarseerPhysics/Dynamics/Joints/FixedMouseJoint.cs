// Stand-in for Farseer's FarseerPhysics.Dynamics.Joints.FixedMouseJoint: a soft spring pulling a
// point of one body towards a world target.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Joints
{
    /// <summary>
    /// BodyA is the body pulled and BodyB is null; WorldAnchorB is the target.
    /// </summary>
    public class FixedMouseJoint : Joint
    {
        /// <summary>
        /// The most force the spring gives; zero gives none.
        /// </summary>
        public float MaxForce { get; set; }

        /// <summary>
        /// The spring's frequency (Hz) and damping ratio, on the body's mass.
        /// </summary>
        public float Frequency { get; set; }
        public float DampingRatio { get; set; }

        private Vector2 _target;
        private PointConstraint _point;

        public FixedMouseJoint(Body body, Vector2 worldAnchor) : base(body, null, body.GetLocalPoint(worldAnchor), Vector2.Zero, false)
        {
            _target = worldAnchor;
            Frequency = 5;
            DampingRatio = 0.7f;
        }

        /// <summary>
        /// The pulled point, in the body's frame.
        /// </summary>
        public Vector2 LocalAnchorA
        {
            get { return _localAnchorA; }
            set { _localAnchorA = value; }
        }

        public override Vector2 WorldAnchorB
        {
            get { return _target; }
            set { _target = value; }
        }

        public override Vector2 GetReactionForce(float invDt)
        {
            return invDt * _point.impulse;
        }

        internal override void prepare(float dt, bool warm)
        {
            var r = arm(BodyA, _localAnchorA);
            float gamma;
            float biasFactor;
            soften(BodyA.Mass, Frequency, DampingRatio, dt, out gamma, out biasFactor);
            _point.prepare(null, BodyA, Vector2.Zero, r, BodyA._center + r - _target, biasFactor, gamma, MaxForce * dt, warm);
        }

        internal override void solve()
        {
            _point.solve(null, BodyA);
        }
    }
}
