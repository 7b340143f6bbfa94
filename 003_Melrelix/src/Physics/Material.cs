namespace Melrelix.Physics
{
    /// <summary>
    /// Surface and mass settings given to every fixture made with it.
    /// </summary>
    public class Material
    {
        public readonly float density;
        public readonly float friction;
        public readonly float restitution;
        public readonly string name;

        public Material(float density, float friction, float restitution, string name = null)
        {
            this.density = density;
            this.friction = friction;
            this.restitution = restitution;
            this.name = name;
        }
    }
}
