/*
 * Draws a fan of triangles around the shape's origin, one per segment, each joining a fully
 * transparent center vertex to two edge vertices filled in by getRectAVertex. The geometry is
 * rebuilt in global coordinates on every draw, scaled by the stage root scale, and sent as one
 * draw call per segment.
 */
using System;
using ActionLib.Display;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Melrelix.Utils;
using ActionLib.Engine.Data;

namespace Melrelix.Display {
    internal partial class LightingSeparatedShape : ShapeBase {
        private readonly int _radius;
        private readonly int _segments;
        private readonly Color                    _color;
        private double                _maxRadius;

        public LightingSeparatedShape(int radius, int segments, Color color) {
            _radius = radius;
            // Corner distance of a square whose half-side is _radius: 1/cos(π/4) ≈ 1.414, so
            // radius 100 gives about 141.42.
            _maxRadius = _radius / Math.Cos(Math.PI/4);
            _segments = segments;
            _color = color;
        }

        public override void draw() {
            drawRectA();
        }

        private void drawRectA() {
            // Angle per slice: 8 segments give π/4, and slice i spans i*increment to
            // (i+1)*increment, so the last slice ends at 2π.
            double increment = (2*Math.PI) / _segments;
            for (int i = 0; i < _segments; i++) {
                VertexPositionColor[] angularVertices = new VertexPositionColor[3];
                int amount = 0;

                angularVertices[0].Color = new Color(_color, 0);
                angularVertices[0].Position = getVertex(0, increment*i);
                getRectAVertex(increment * i, out angularVertices[1].Position, out angularVertices[1].Color);
                getRectAVertex(increment * (i + 1), out angularVertices[2].Position, out angularVertices[2].Color);
                
                // Three vertices make one triangle, so the count is 3 - 2 = 1; amount is the
                // starting vertex offset.
                Stage.graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, angularVertices, amount, angularVertices.Length - 2);
            }
        }

        private Vector3 getVertex(double distance, double rotation) {
            Vector2 vertex = localToGlobal(Vector2.Zero) + (float) distance* Stage.root.scale*new Vector2((float)Math.Cos((float)rotation),(float)Math.Sin((float)rotation));
            return new Vector3(vertex, 0);
        }
    }
}
