using System.Xml.Linq;
using FarseerPhysics.Dynamics;

namespace Melrelix.Physics
{
    /// <summary>
    /// Wraps a Farseer fixture; a null fixture means nothing was found.
    /// </summary>
    public class PhysicsFixture
    {
        public Fixture boxFixture { get; private set; }

        public PhysicsFixture(Fixture fixture)
        {
            boxFixture = fixture;
        }

        /// <summary>
        /// Reads the "tag" and "surface" attributes of a physics config shape.
        /// </summary>
        public static FixtureData getFixtureData(XElement shape)
        {
            return new FixtureData
            {
                tag = (string)shape.Attribute("tag"),
                surfaceType = (string)shape.Attribute("surface")
            };
        }
    }
}
