// Stand-in for Farseer's FarseerPhysics.Common: the vertex list a polygon shape is built from, and
// the small vector and transform helpers the rest of the stand-in shares.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    /// <summary>
    /// The corners of a polygon in its body's frame, in either winding.
    /// </summary>
    public class Vertices : List<Vector2>
    {
        public Vertices()
        {
        }

        public Vertices(IEnumerable<Vector2> vertices) : base(vertices)
        {
        }
    }

    internal static class MathUtils
    {
        public static float cross(Vector2 a, Vector2 b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        /// <summary>
        /// The velocity of a point at offset r on a body turning at w rad/s.
        /// </summary>
        public static Vector2 cross(float w, Vector2 r)
        {
            return new Vector2(-w * r.Y, w * r.X);
        }

        /// <summary>
        /// The outward normal of a polygon edge running in positive winding.
        /// </summary>
        public static Vector2 edgeNormal(Vector2 from, Vector2 to)
        {
            var edge = to - from;
            var normal = new Vector2(edge.Y, -edge.X);
            normal.Normalize();
            return normal;
        }
    }

    /// <summary>
    /// A body's place: its origin and the cosine and sine of its angle.
    /// </summary>
    internal struct Transform
    {
        public Vector2 position;
        public float cos;
        public float sin;

        public Transform(Vector2 position, float angle)
        {
            this.position = position;
            cos = (float)Math.Cos(angle);
            sin = (float)Math.Sin(angle);
        }

        public Vector2 rotate(Vector2 v)
        {
            return new Vector2(cos * v.X - sin * v.Y, sin * v.X + cos * v.Y);
        }

        public Vector2 rotateBack(Vector2 v)
        {
            return new Vector2(cos * v.X + sin * v.Y, -sin * v.X + cos * v.Y);
        }

        public Vector2 toWorld(Vector2 local)
        {
            return position + rotate(local);
        }

        public Vector2 toLocal(Vector2 world)
        {
            return rotateBack(world - position);
        }
    }
}
