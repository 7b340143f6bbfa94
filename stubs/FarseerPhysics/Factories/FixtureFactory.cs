// Stand-in for Farseer's FarseerPhysics.Factories.FixtureFactory: fixtures added to a body.
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;

namespace FarseerPhysics.Factories
{
    public static class FixtureFactory
    {
        /// <summary>
        /// A circle centred at offset in the body's frame.
        /// </summary>
        public static Fixture AttachCircle(float radius, float density, Body body, Vector2 offset, object userData = null)
        {
            var shape = new CircleShape(radius, density);
            shape.Position = offset;
            return body.CreateFixture(shape, userData);
        }
    }
}
