/*
 * Draws a fixed L-shaped area in semi-transparent black as a single triangle strip, using absolute
 * screen coordinates that ignore the shape's own position and the stage scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using ActionLib.Display;
using Microsoft.Xna.Framework.Graphics;

namespace Melrelix.Display {
    class TestShape : ShapeBase{

        /// <summary>
        /// Alpha 155 of 255, about 61% opaque.
        /// </summary>
        private Color _color = new Color(0,0,0,155);

        public TestShape() {
        }

        override public void draw() {
            // 14 vertices give 12 triangles: 6 for the column x 100–200, y 100–400, 2 zero-area
            // joins, and 4 for x 200–300, y 200–400.
            VertexPositionColor[] vertices   = new VertexPositionColor[14];
            vertices[0].Color = _color;
            vertices[0].Position = new Vector3(100,100,0);
            vertices[1].Color = _color;
            vertices[1].Position = new Vector3(200,100,0);
            vertices[2].Color = _color;
            vertices[2].Position = new Vector3(100,200,0);
            vertices[3].Color = _color;
            vertices[3].Position = new Vector3(200,200,0);
            vertices[4].Color = _color;
            vertices[4].Position = new Vector3(100,300,0);
            vertices[5].Color = _color;
            vertices[5].Position = new Vector3(200,300,0);
            vertices[6].Color = _color;
            vertices[6].Position = new Vector3(100,400,0);
            vertices[7].Color = _color;
            vertices[7].Position = new Vector3(200,400,0);
            // Repeats vertex 7, so triangles 6,7,8 and 7,8,9 have zero area and the strip can turn
            // to run back up the second column without drawing across the gap.
            vertices[8].Color = _color;
            vertices[8].Position = new Vector3(200,400,0);
            vertices[9].Color = _color;
            vertices[9].Position = new Vector3(300,400,0);
            vertices[10].Color = _color;
            vertices[10].Position = new Vector3(200,300,0);
            vertices[11].Color = _color;
            vertices[11].Position = new Vector3(300,300,0);
            vertices[12].Color = _color;
            vertices[12].Position = new Vector3(200,200,0);
            vertices[13].Color = _color;
            vertices[13].Position = new Vector3(300,200,0);

            Stage.graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertices,  0, vertices.Length - 2);
        }
    }
}
