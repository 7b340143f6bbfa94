// Stand-in for Farseer's FarseerPhysics.Collision.Shapes.PolygonShape: a convex polygon.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;

namespace FarseerPhysics.Collision.Shapes
{
    /// <summary>
    /// Farseer gives each polygon a thin skin of Settings.PolygonRadius around its corners, which
    /// widens its box and its contacts; this stub has no skin and uses the bare corners.
    /// </summary>
    public class PolygonShape : Shape
    {
        /// <summary>
        /// The corners must form a convex polygon; either winding is taken.
        /// </summary>
        public PolygonShape(Vertices vertices, float density) : base(ShapeType.Polygon, density)
        {
            var corners = vertices.ToArray();
            if (signedArea(corners) < 0)
            {
                Array.Reverse(corners);
            }
            setVertices(corners);
        }

        private static float signedArea(Vector2[] corners)
        {
            float area = 0;
            for (int i = 0; i < corners.Length; i++)
            {
                area += MathUtils.cross(corners[i], corners[(i + 1) % corners.Length]);
            }
            return area * 0.5f;
        }

        /// <summary>
        /// Sums the triangles that each side makes with the body origin.
        /// </summary>
        internal override void computeMass(out float mass, out Vector2 center, out float inertia)
        {
            float area = 0;
            float secondMoment = 0;
            center = Vector2.Zero;
            for (int i = 0; i < _vertices.Length; i++)
            {
                var e1 = _vertices[i];
                var e2 = _vertices[(i + 1) % _vertices.Length];
                float d = MathUtils.cross(e1, e2);
                area += 0.5f * d;
                center += (0.5f * d / 3.0f) * (e1 + e2);
                secondMoment += d / 12.0f * (e1.X * e1.X + e1.X * e2.X + e2.X * e2.X + e1.Y * e1.Y + e1.Y * e2.Y + e2.Y * e2.Y);
            }
            mass = Density * area;
            center = area > 0 ? center / area : Vector2.Zero;
            inertia = Density * secondMoment;
        }

        internal override bool testPoint(ref Transform xf, Vector2 point)
        {
            var local = xf.toLocal(point);
            for (int i = 0; i < _vertices.Length; i++)
            {
                if (Vector2.Dot(_normals[i], local - _vertices[i]) > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clips the segment by each side's half-plane; the last side it enters by is the one hit.
        /// </summary>
        internal override bool rayCast(ref Transform xf, Vector2 p1, Vector2 p2, float maxFraction, out float fraction, out Vector2 normal)
        {
            fraction = 0;
            normal = Vector2.Zero;
            var start = xf.toLocal(p1);
            var d = xf.toLocal(p2) - start;
            float lower = 0;
            float upper = maxFraction;
            int side = -1;
            for (int i = 0; i < _vertices.Length; i++)
            {
                float numerator = Vector2.Dot(_normals[i], _vertices[i] - start);
                float denominator = Vector2.Dot(_normals[i], d);
                if (denominator == 0)
                {
                    if (numerator < 0)
                    {
                        return false;
                    }
                }
                else if (denominator < 0 && numerator < lower * denominator)
                {
                    lower = numerator / denominator;
                    side = i;
                }
                else if (denominator > 0 && numerator < upper * denominator)
                {
                    upper = numerator / denominator;
                }
                if (upper < lower)
                {
                    return false;
                }
            }
            if (side < 0)
            {
                return false;
            }
            fraction = lower;
            normal = xf.rotate(_normals[side]);
            return true;
        }
    }
}
