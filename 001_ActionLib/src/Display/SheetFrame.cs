using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionLib.Display
{
    /// <summary>
    /// One frame of a sprite sheet: the source rectangle in texture pixels and the app units per
    /// texture pixel (1 for normal art, 0.5 for high-def art).
    /// </summary>
    public class SheetFrame
    {
        public Texture2D texture;
        public Rectangle textureBounds;
        public float textureScale = 1;
    }
}
