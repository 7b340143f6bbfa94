// Stand-in for Farseer's narrow phase: how deep two shapes overlap, along which normal and where.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;

namespace FarseerPhysics.Collision
{
    /// <summary>
    /// The overlap of two shapes in world units: the normal from A to B and up to two points with
    /// their depths. No point means the shapes do not touch.
    /// </summary>
    internal class ContactPoints
    {
        public Vector2 normal;
        public int count;
        public readonly Vector2[] points = new Vector2[2];
        public readonly float[] depths = new float[2];
    }

    internal static class Collide
    {
        /// <summary>
        /// A may be a circle only when B is one too; two edges never touch.
        /// </summary>
        public static void shapes(Shape a, ref Transform xfA, Shape b, ref Transform xfB, ContactPoints result)
        {
            result.count = 0;
            var circleB = b as CircleShape;
            if (a is CircleShape circleA)
            {
                if (circleB != null)
                {
                    circles(xfA.toWorld(circleA.Position), circleA.Radius, xfB.toWorld(circleB.Position), circleB.Radius, result);
                }
            }
            else if (circleB != null)
            {
                polygonCircle(a.worldVertices(ref xfA), a.worldNormals(ref xfA), xfB.toWorld(circleB.Position), circleB.Radius, result);
            }
            else if (a.ShapeType != ShapeType.Edge || b.ShapeType != ShapeType.Edge)
            {
                polygons(a.worldVertices(ref xfA), a.worldNormals(ref xfA), b.worldVertices(ref xfB), b.worldNormals(ref xfB), result);
            }
        }

        private static void circles(Vector2 centerA, float radiusA, Vector2 centerB, float radiusB, ContactPoints result)
        {
            var d = centerB - centerA;
            float reach = radiusA + radiusB;
            if (d.LengthSquared() > reach * reach)
            {
                return;
            }
            float distance = d.Length();
            var normal = distance > float.Epsilon ? d / distance : Vector2.UnitX;
            // Halfway between the two surfaces.
            addPoint(result, 0.5f * (centerA + radiusA * normal + centerB - radiusB * normal), reach - distance);
            result.normal = normal;
        }

        /// <summary>
        /// Finds the side the centre lies furthest out from, then the nearest point of that side.
        /// The point reported lies on the polygon's surface.
        /// </summary>
        private static void polygonCircle(Vector2[] vertices, Vector2[] normals, Vector2 center, float radius, ContactPoints result)
        {
            int side = 0;
            float separation = float.MinValue;
            for (int i = 0; i < vertices.Length; i++)
            {
                float s = Vector2.Dot(normals[i], center - vertices[i]);
                if (s > separation)
                {
                    separation = s;
                    side = i;
                }
            }
            if (separation > radius)
            {
                return;
            }
            if (separation <= 0 && vertices.Length > 2)
            {
                // The centre is inside: out through the nearest side.
                result.normal = normals[side];
                addPoint(result, center - separation * normals[side], radius - separation);
                return;
            }
            var v1 = vertices[side];
            var edge = vertices[(side + 1) % vertices.Length] - v1;
            float t = MathHelper.Clamp(Vector2.Dot(center - v1, edge) / edge.LengthSquared(), 0, 1);
            var closest = v1 + t * edge;
            var d = center - closest;
            float distance = d.Length();
            if (distance > radius)
            {
                return;
            }
            bool onFace = (t > 0 && t < 1) || distance <= float.Epsilon;
            result.normal = onFace ? normals[side] : d / distance;
            addPoint(result, closest, radius - distance);
        }

        /// <summary>
        /// Separating axes over both shapes' sides; when they overlap, the side of least
        /// penetration is the reference face, and the facing side of the other shape is clipped
        /// to it to give up to two points.
        /// </summary>
        private static void polygons(Vector2[] verticesA, Vector2[] normalsA, Vector2[] verticesB, Vector2[] normalsB, ContactPoints result)
        {
            int sideA;
            int sideB;
            float separationA = maxSeparation(verticesA, normalsA, verticesB, out sideA);
            if (separationA > 0)
            {
                return;
            }
            float separationB = maxSeparation(verticesB, normalsB, verticesA, out sideB);
            if (separationB > 0)
            {
                return;
            }
            bool flip = separationB > separationA + 0.001f;
            var refVertices = flip ? verticesB : verticesA;
            var incVertices = flip ? verticesA : verticesB;
            var incNormals = flip ? normalsA : normalsB;
            int side = flip ? sideB : sideA;
            var normal = flip ? normalsB[side] : normalsA[side];

            int incident = 0;
            float minDot = float.MaxValue;
            for (int i = 0; i < incNormals.Length; i++)
            {
                float dot = Vector2.Dot(normal, incNormals[i]);
                if (dot < minDot)
                {
                    minDot = dot;
                    incident = i;
                }
            }
            var p1 = incVertices[incident];
            var p2 = incVertices[(incident + 1) % incVertices.Length];
            var r1 = refVertices[side];
            var r2 = refVertices[(side + 1) % refVertices.Length];
            var tangent = Vector2.Normalize(r2 - r1);
            if (!clip(ref p1, ref p2, -tangent, -Vector2.Dot(tangent, r1)) || !clip(ref p1, ref p2, tangent, Vector2.Dot(tangent, r2)))
            {
                return;
            }
            foreach (var p in new[] { p1, p2 })
            {
                float s = Vector2.Dot(normal, p - r1);
                if (s <= 0)
                {
                    addPoint(result, p, -s);
                }
            }
            result.normal = flip ? -normal : normal;
        }

        /// <summary>
        /// The largest, over the sides of the first shape, of how far the second lies out from it.
        /// </summary>
        private static float maxSeparation(Vector2[] vertices1, Vector2[] normals1, Vector2[] vertices2, out int side)
        {
            side = 0;
            float max = float.MinValue;
            for (int i = 0; i < vertices1.Length; i++)
            {
                float min = float.MaxValue;
                foreach (var v in vertices2)
                {
                    min = Math.Min(min, Vector2.Dot(normals1[i], v - vertices1[i]));
                }
                if (min > max)
                {
                    max = min;
                    side = i;
                }
            }
            return max;
        }

        /// <summary>
        /// Keeps the part of the segment p1-p2 where dot(n, p) is at most offset.
        /// </summary>
        private static bool clip(ref Vector2 p1, ref Vector2 p2, Vector2 n, float offset)
        {
            float d1 = Vector2.Dot(n, p1) - offset;
            float d2 = Vector2.Dot(n, p2) - offset;
            if (d1 > 0 && d2 > 0)
            {
                return false;
            }
            if (d1 > 0)
            {
                p1 += d1 / (d1 - d2) * (p2 - p1);
            }
            else if (d2 > 0)
            {
                p2 += d2 / (d2 - d1) * (p1 - p2);
            }
            return true;
        }

        private static void addPoint(ContactPoints result, Vector2 point, float depth)
        {
            result.points[result.count] = point;
            result.depths[result.count] = depth;
            result.count++;
        }
    }
}
