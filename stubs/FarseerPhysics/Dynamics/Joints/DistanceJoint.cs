// Stand-in for Farseer's FarseerPhysics.Dynamics.Joints.DistanceJoint: keeps two anchors at a
// distance, rigidly or as a spring.
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;

namespace FarseerPhysics.Dynamics.Joints
{
    public class DistanceJoint : Joint
    {
        /// <summary>
        /// The distance held; at creation, the distance between the anchors.
        /// </summary>
        public float Length { get; set; }

        /// <summary>
        /// Zero holds the length rigidly; above zero the joint is an undamped spring of that
        /// frequency (Hz).
        /// </summary>
        public float Frequency { get; set; }

        private Vector2 _direction;
        private Row _row;

        public DistanceJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
            : base(bodyA, bodyB, anchorA, anchorB, useWorldCoordinates)
        {
            Length = (WorldAnchorB - WorldAnchorA).Length();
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

        public override Vector2 GetReactionForce(float invDt)
        {
            return invDt * _row.impulse * _direction;
        }

        internal override void prepare(float dt, bool warm)
        {
            Vector2 rA;
            Vector2 rB;
            var d = separation(out rA, out rB);
            float distance = d.Length();
            _direction = distance > float.Epsilon ? d / distance : Vector2.Zero;
            float angularA = MathUtils.cross(rA, _direction);
            float angularB = MathUtils.cross(rB, _direction);
            float error = distance - Length;
            float gamma = 0;
            float biasFactor = 0;
            if (Frequency > 0)
            {
                float k = Body.inverseMass(BodyA) + Body.inverseMass(BodyB) + Body.inverseInertia(BodyA) * angularA * angularA + Body.inverseInertia(BodyB) * angularB * angularB;
                soften(k > 0 ? 1 / k : 0, Frequency, 0, dt, out gamma, out biasFactor);
            }
            _row.prepare(BodyA, BodyB, _direction, angularA, angularB, biasFactor * error, float.MinValue, float.MaxValue, warm, gamma);
        }

        internal override void solve()
        {
            _row.solve(BodyA, BodyB);
        }

        /// <summary>
        /// A rigid joint is brought back to its length; a spring is left to its own pull.
        /// </summary>
        internal override void solvePosition()
        {
            if (Frequency > 0)
            {
                return;
            }
            Vector2 rA;
            Vector2 rB;
            var d = separation(out rA, out rB);
            float distance = d.Length();
            if (distance > float.Epsilon)
            {
                var u = d / distance;
                correct(BodyA, BodyB, u, MathUtils.cross(rA, u), MathUtils.cross(rB, u), distance - Length);
            }
        }
    }
}
