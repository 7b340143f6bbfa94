using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Melrelix.Location
{
    /// <summary>
    /// Fixed sizes and settings of a location: the room is 768x1024 with Y pointing down.
    /// </summary>
    public static class LocConstants
    {
        public const int LOC_WIDTH = 768;
        public const int LOC_HEIGHT = 1024;

        /// <summary>
        /// Y of the room floor: the walls start at 44 and are drawn at twice their 450 px height.
        /// </summary>
        public const int FLOOR_POSITION = 944;

        /// <summary>
        /// Characters inside this area cast a floor shadow.
        /// </summary>
        public static readonly Rectangle SHADOW_LOC_BOUNDS = new Rectangle(0, 0, LOC_WIDTH, FLOOR_POSITION);

        /// <summary>
        /// Pixels per frame squared added to the speed of falling particles.
        /// </summary>
        public const float PARTICLE_GRAVITY = 0.2f;

        public const float ZERO_EPSILON = 0.0001f;

        public const float UI_BUTTONS_SCALE = 1f;

        /// <summary>
        /// Characters collide with everything but the lamp rope.
        /// </summary>
        public const Category CHAR_COLLISION_CATEGORY = Category.Cat1;
        public const Category ROPE_COLLISION_CATEGORY = Category.Cat2;
        public const Category CHAR_COLLIDE_WITH_CATEGORY = Category.All & ~ROPE_COLLISION_CATEGORY;
    }
}
