// Stand-in for Farseer's FarseerPhysics.Collision.Shapes.CircleShape.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;

namespace FarseerPhysics.Collision.Shapes
{
    public class CircleShape : Shape
    {
        public float Radius { get; set; }

        /// <summary>
        /// The centre, in the body's frame.
        /// </summary>
        public Vector2 Position { get; set; }

        public CircleShape(float radius, float density) : base(ShapeType.Circle, density)
        {
            Radius = radius;
        }

        internal override void computeMass(out float mass, out Vector2 center, out float inertia)
        {
            mass = Density * MathHelper.Pi * Radius * Radius;
            center = Position;
            inertia = mass * (0.5f * Radius * Radius + Position.LengthSquared());
        }

        internal override bool testPoint(ref Transform xf, Vector2 point)
        {
            return Vector2.DistanceSquared(xf.toWorld(Position), point) <= Radius * Radius;
        }

        internal override bool rayCast(ref Transform xf, Vector2 p1, Vector2 p2, float maxFraction, out float fraction, out Vector2 normal)
        {
            fraction = 0;
            normal = Vector2.Zero;
            // Solves |s + t d| = r for the smaller t, with s the start relative to the centre.
            var s = p1 - xf.toWorld(Position);
            var d = p2 - p1;
            float b = Vector2.Dot(s, s) - Radius * Radius;
            float c = Vector2.Dot(s, d);
            float dd = Vector2.Dot(d, d);
            float sigma = c * c - dd * b;
            if (b < 0 || sigma < 0 || dd < float.Epsilon)
            {
                return false;
            }
            float t = -(c + (float)Math.Sqrt(sigma));
            if (t < 0 || t > maxFraction * dd)
            {
                return false;
            }
            fraction = t / dd;
            normal = Vector2.Normalize(s + fraction * d);
            return true;
        }

        internal override AABB computeAABB(ref Transform xf)
        {
            var center = xf.toWorld(Position);
            var extent = new Vector2(Radius, Radius);
            return new AABB(center - extent, center + extent);
        }
    }
}
