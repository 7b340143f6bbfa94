// Stand-in for Farseer's FarseerPhysics.Collision.Manifold: where a touching contact meets.
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Collision
{
    /// <summary>
    /// Both values are in the frame of the contact's FixtureA body. For a polygon or edge against a
    /// circle, FixtureA is the polygon or edge and LocalNormal is its face normal towards the circle.
    /// </summary>
    public struct Manifold
    {
        /// <summary>
        /// Unit normal pointing from FixtureA to FixtureB.
        /// </summary>
        public Vector2 LocalNormal;

        /// <summary>
        /// The (first) contact point.
        /// </summary>
        public Vector2 LocalPoint;
    }
}
