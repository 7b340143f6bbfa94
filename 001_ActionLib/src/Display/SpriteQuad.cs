using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionLib.Display
{
    /// <summary>
    /// One textured quad with its vertices in device pixels and premultiplied vertex colours,
    /// as the draw batch takes it.
    /// </summary>
    public struct SpriteQuad
    {
        public VertexPositionColorTexture leftTop;
        public VertexPositionColorTexture rightTop;
        public VertexPositionColorTexture leftBottom;
        public VertexPositionColorTexture rightBottom;

        /// <summary>
        /// Sets all four vertex colours from a straight-alpha colour.
        /// </summary>
        public void updateColor(ref Color color)
        {
            Color premultiplied = Color.FromNonPremultiplied(color.R, color.G, color.B, color.A);
            leftTop.Color = premultiplied;
            rightTop.Color = premultiplied;
            leftBottom.Color = premultiplied;
            rightBottom.Color = premultiplied;
        }
    }
}
