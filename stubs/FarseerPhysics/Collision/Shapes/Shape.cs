// Stand-in for Farseer's FarseerPhysics.Collision.Shapes.Shape and ShapeType: the geometry of a
// fixture in its body's frame.
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;

namespace FarseerPhysics.Collision.Shapes
{
    public enum ShapeType
    {
        Unknown = -1,
        Circle = 0,
        Edge = 1,
        Polygon = 2
    }

    public abstract class Shape
    {
        public ShapeType ShapeType { get; private set; }

        /// <summary>
        /// Mass per square unit. A change takes effect at the body's next ResetMassData.
        /// </summary>
        public float Density { get; set; }

        /// <summary>
        /// Polygon and edge corners in positive winding (an edge is a two-corner loop) and the
        /// outward normal of the side that starts at each corner; null for a circle.
        /// </summary>
        internal Vector2[] _vertices;
        internal Vector2[] _normals;

        protected Shape(ShapeType shapeType, float density)
        {
            ShapeType = shapeType;
            Density = density;
        }

        /// <summary>
        /// Mass, centre of mass and rotational inertia about the body origin.
        /// </summary>
        internal abstract void computeMass(out float mass, out Vector2 center, out float inertia);

        internal abstract bool testPoint(ref Transform xf, Vector2 point);

        /// <summary>
        /// Where the segment p1-p2 first enters the shape, as a fraction of its length up to
        /// maxFraction, with the world normal of the surface hit. A start inside is no hit.
        /// </summary>
        internal abstract bool rayCast(ref Transform xf, Vector2 p1, Vector2 p2, float maxFraction, out float fraction, out Vector2 normal);

        internal virtual AABB computeAABB(ref Transform xf)
        {
            var lower = xf.toWorld(_vertices[0]);
            var upper = lower;
            for (int i = 1; i < _vertices.Length; i++)
            {
                var v = xf.toWorld(_vertices[i]);
                lower = Vector2.Min(lower, v);
                upper = Vector2.Max(upper, v);
            }
            return new AABB(lower, upper);
        }

        internal Vector2[] worldVertices(ref Transform xf)
        {
            var result = new Vector2[_vertices.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = xf.toWorld(_vertices[i]);
            }
            return result;
        }

        internal Vector2[] worldNormals(ref Transform xf)
        {
            var result = new Vector2[_normals.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = xf.rotate(_normals[i]);
            }
            return result;
        }

        protected void setVertices(Vector2[] vertices)
        {
            _vertices = vertices;
            _normals = new Vector2[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                _normals[i] = MathUtils.edgeNormal(vertices[i], vertices[(i + 1) % vertices.Length]);
            }
        }
    }
}
