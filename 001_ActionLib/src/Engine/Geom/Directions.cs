/*
 * Direction angles in radians: TOP is -π/2, BOTTOM π/2, LEFT -π, RIGH zero.
 */
namespace ActionLib.Engine.Geom
{
    public static class Directions
    {
        public const float TOP = (float)-System.Math.PI / 2;
        public const float BOTTOM = (float)System.Math.PI / 2;
        public const float LEFT = (float)-System.Math.PI;
        public const float RIGH = 0;
    }
}
