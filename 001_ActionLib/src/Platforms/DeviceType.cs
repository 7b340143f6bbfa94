using Microsoft.Xna.Framework;

namespace ActionLib.Platforms
{
    /// <summary>
    /// A kind of device the layouts are made for, with the app size it gives. Compared by
    /// reference.
    /// </summary>
    public class DeviceType
    {
        public static readonly DeviceType IPAD = new DeviceType("ipad") { appSize = new Point(768, 1024) };
        public static readonly DeviceType IPHONE4 = new DeviceType("iphone4") { appSize = new Point(640, 960) };
        public static readonly DeviceType IPHONE5 = new DeviceType("iphone5") { appSize = new Point(640, 1136) };

        public DeviceType(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }

        public Point appSize { get; set; }
    }
}
