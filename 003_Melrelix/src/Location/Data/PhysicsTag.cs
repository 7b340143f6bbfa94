/*
 * Collects string tags for labelling physics objects as static read-only fields; the only
 * constructor is private, so outside code cannot create instances.
 */
namespace Melrelix.Location.Data
{
    internal class PhysicsTag
    {
        public string name;
        private PhysicsTag(string name)
        {
            this.name = name;
            return;
        }

        /// <summary>
        /// These are static readonly, not const, so callers read the values at run time rather than
        /// having them compiled in.
        /// </summary>
        public static readonly string CHAR_RED = "char_red";
        public static readonly string CHAR_PURPLE = "char_purple";
        public static readonly string CAR_FIRE = "car_fire";
        public static readonly string LAMP = "lamp";
        public static readonly string THORN = "thorn";
        public static readonly string STICKY = "sticky";
        public static readonly string COMMON = "common";
        public static readonly string FAKE_CHAR = "fake_char";
        public static readonly string SAUCEPAN = "saucepan";
        public static readonly string FLASH = "flash";
        public static readonly string ROPE = "rope";
        public static readonly string TOUCH_AREA = "touch";
    }
}
