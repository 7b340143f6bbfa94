/*
 * Makes a body, gives it one fixture centred on its origin, then place sets the wrapper's position
 * and pushes it to the Farseer body.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics
{
    /// <summary>
    /// Static bodies with one shape centred on the body origin, placed at a position in pixels.
    /// </summary>
    public static class PhysicsBodyFactory
    {
        public static PhysicsBody CreateCircle(PhysicsWorld world, float radius, Vector2 position, Material material)
        {
            var body = new PhysicsBody(world);
            body.addCircle(Vector2.Zero, radius, material);
            return place(body, position);
        }

        public static PhysicsBody CreateRectangle(PhysicsWorld world, float width, float height, Vector2 position, Material material)
        {
            var body = new PhysicsBody(world);
            var halfSize = new Vector2(width, height) / 2;
            // Corners go around the centre; width 100 and height 40 give (-50,-20), (50,-20),
            // (50,20), (-50,20).
            var corners = new List<Vector2>
            {
                -halfSize, new Vector2(halfSize.X, -halfSize.Y), halfSize, new Vector2(-halfSize.X, halfSize.Y)
            };
            // A null type leaves the fixture solid, not a sensor.
            body.addPolygon(corners, material, new FixtureData(), null);
            return place(body, position);
        }

        private static PhysicsBody place(PhysicsBody body, Vector2 position)
        {
            // The wrapper's position must be set as well, because a static body is moved to it on
            // each update; without it the body would snap back to the origin.
            body.position.vector = position;
            body.applyPosition();
            return body;
        }
    }
}
