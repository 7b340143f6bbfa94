/*
 * Names surface materials as string constants, which the compiler copies into every place that
 * uses them.
 */
namespace Melrelix.Location.Data
{
    internal class SurfaceType
    {
        public const string WOOD = "wood";
        public const string CUBE_WOOD = "cubeWood";
        public const string FLOOR = "floor";
        public const string METAL = "metal";
        public const string TIN = "tin";
        public const string PAPER = "paper";
        public const string STICKY = "sticky";

        public string name;

        /// <summary>
        /// Private, so only code inside this class can create instances.
        /// </summary>
        private SurfaceType(string name)
        {
            this.name = name;
            return;
        }
    }
}
