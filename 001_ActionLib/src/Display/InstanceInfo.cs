/*
 * Internal value type pairing a name with an integer resource number.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionLib.Display
{
    internal struct InstanceInfo
    {
        public string name;
        public int resourceNum;
    }
}
