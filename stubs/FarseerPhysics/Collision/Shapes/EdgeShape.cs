// Stand-in for Farseer's FarseerPhysics.Collision.Shapes.EdgeShape: a line segment without mass,
// solid from both sides.
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;

namespace FarseerPhysics.Collision.Shapes
{
    public class EdgeShape : Shape
    {
        public EdgeShape(Vector2 start, Vector2 end) : base(ShapeType.Edge, 0)
        {
            setVertices(new[] { start, end });
        }

        internal override void computeMass(out float mass, out Vector2 center, out float inertia)
        {
            mass = 0;
            inertia = 0;
            center = 0.5f * (_vertices[0] + _vertices[1]);
        }

        internal override bool testPoint(ref Transform xf, Vector2 point)
        {
            return false;
        }

        internal override bool rayCast(ref Transform xf, Vector2 p1, Vector2 p2, float maxFraction, out float fraction, out Vector2 normal)
        {
            fraction = 0;
            normal = Vector2.Zero;
            var start = xf.toLocal(p1);
            var d = xf.toLocal(p2) - start;
            var v1 = _vertices[0];
            var edge = _vertices[1] - v1;
            var n = _normals[0];
            float numerator = Vector2.Dot(n, v1 - start);
            float denominator = Vector2.Dot(n, d);
            if (denominator == 0)
            {
                return false;
            }
            float t = numerator / denominator;
            if (t < 0 || t > maxFraction)
            {
                return false;
            }
            // Farseer's edge ray cast returns no hit for an edge of zero length before this
            // division; this stub has no such test.
            float s = Vector2.Dot(start + t * d - v1, edge) / edge.LengthSquared();
            if (s < 0 || s > 1)
            {
                return false;
            }
            fraction = t;
            // The face towards the start of the ray.
            normal = xf.rotate(numerator > 0 ? -n : n);
            return true;
        }
    }
}
