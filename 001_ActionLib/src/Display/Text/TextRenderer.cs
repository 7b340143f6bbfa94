using FontStashSharp.Interfaces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionLib.Display
{
    /// <summary>
    /// Takes the glyph quads FontStashSharp lays out in a text object's local units and queues
    /// them in Stage.drawBatch, mapped to device pixels and tinted with a straight-alpha colour.
    /// </summary>
    internal class TextRenderer : IFontStashRenderer2
    {
        internal static readonly TextRenderer instance = new TextRenderer();

        internal Matrix transform;
        internal Color color;

        public GraphicsDevice GraphicsDevice
        {
            get { return Stage.graphicsDevice; }
        }

        public void DrawQuad(Texture2D texture, ref VertexPositionColorTexture topLeft, ref VertexPositionColorTexture topRight,
                             ref VertexPositionColorTexture bottomLeft, ref VertexPositionColorTexture bottomRight)
        {
            var quad = new SpriteQuad
            {
                leftTop = map(topLeft),
                rightTop = map(topRight),
                leftBottom = map(bottomLeft),
                rightBottom = map(bottomRight)
            };
            quad.updateColor(ref color);
            Stage.drawBatch.draw(texture, ref quad);
        }

        private VertexPositionColorTexture map(VertexPositionColorTexture vertex)
        {
            vertex.Position = Vector3.Transform(vertex.Position, transform);
            return vertex;
        }
    }
}
