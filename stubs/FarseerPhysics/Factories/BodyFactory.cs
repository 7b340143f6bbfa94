// Stand-in for Farseer's FarseerPhysics.Factories.BodyFactory: bodies made with their fixture.
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        /// <summary>
        /// A static body at the world origin with one circle around it.
        /// </summary>
        public static Body CreateCircle(World world, float radius, float density, object userData = null)
        {
            var body = new Body(world, Vector2.Zero, 0, userData);
            FixtureFactory.AttachCircle(radius, density, body, Vector2.Zero);
            return body;
        }
    }
}
