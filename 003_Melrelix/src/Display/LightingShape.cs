/*
 * Draws a radial gradient from transparent at the shape's origin to _color at _radius, then fills
 * solid _color out to the square of half-side _radius, split into _segments angular slices. A run
 * of slices chosen by the first entry of _masks goes through the masked path instead, whose edge
 * vertices and colors come from getMackedVertex. Each draw rebuilds the geometry in global
 * coordinates and issues one DrawUserPrimitives call per slice.
 */
using System;
using System.Collections.Generic;
using ActionLib.Display;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Melrelix.Utils;
using ActionLib.Engine.Data;

namespace Melrelix.Display {
    internal partial class LightingShape : ShapeBase {
        private readonly int        _radius;
        private readonly int      _segments;
        private readonly Color         _color;
        private readonly Color _transparentColor;
        /// <summary>
        /// Must hold at least one entry: drawCircle reads index 0 for every slice, and an empty
        /// list throws.
        /// </summary>
        private readonly List<int>    _masks;

        public LightingShape(int radius, Color color, int segments, List<int> masks) {
            _radius             = radius;
            _segments           = segments;
            _masks              = masks;

            _color              = color;
            _transparentColor   = new Color(color, 0);
        }

        public override void draw() {
            drawCircle();
        }

        private void drawCircle() {
            double increment = (2 * Math.PI) / _segments;
            for(int i = 0; i < _segments; i++) { 
                int k = _masks[0];
                // Slices from k up to, but not including, half the segment count minus k take the
                // masked path; with 16 segments and k = 2 that is slices 2 to 5, and all other
                // slices are drawn in full.
                if(i >=k  &&  i < _segments / 2 -k) {
                    // Height of the circle point at angle k*increment above the zero-angle axis;
                    // radius 100, k 2 and 16 segments give 100*sin(π/4) ≈ 70.7.
                    double margin = _radius * Math.Sin(k*increment);
                    drawMackedSegment(i, increment, margin);
                }else {
                    drawUsualSegment(i, increment);
                }
            }
        }
        
        private void drawUsualSegment(int i, double increment) {
            VertexPositionColor[] vertices = new VertexPositionColor[6];
            // v0 and v1 are the same center point, so the strip's first triangle has zero area and
            // the visible gradient wedge is v1, v2, v3.
            vertices[0].Color       = _transparentColor;
            vertices[0].Position    = getCircleVertex(0, increment * i);
            vertices[1].Color       = _transparentColor;
            vertices[1].Position    = getCircleVertex(0, increment * i);
            vertices[2].Color       = _color;
            vertices[2].Position    = getCircleVertex(_radius, increment * i);
            vertices[3].Color       = _color;
            vertices[3].Position    = getCircleVertex(_radius, increment * (i + 1));
            // v2 to v5 add two solid triangles between the circle chord and the square edge at the
            // same two angles, so six vertices give four triangles.
            vertices[4].Color       = _color;
            vertices[4].Position    = getRectVertex(_radius, increment * i);
            vertices[5].Color       = _color;
            vertices[5].Position    = getRectVertex(_radius, increment * (i + 1));
            Stage.graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertices, 0, vertices.Length - 2);
        }

        private void drawMackedSegment(int i, double increment, double margin) {
            VertexPositionColor[] vertices = new VertexPositionColor[4];

            vertices[0].Color = _transparentColor;
            vertices[0].Position = getCircleVertex(0, increment * i);
            vertices[1].Color = _transparentColor;
            vertices[1].Position = getCircleVertex(0, increment * i);
            getMackedVertex(margin, increment * i, out vertices[2].Position, out vertices[2].Color);
            getMackedVertex(margin, increment * (i + 1), out vertices[3].Position, out vertices[3].Color);

            Stage.graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertices, 0, vertices.Length - 2);
        }

        private Vector3 getCircleVertex(float radius, double rotation) {
            Vector2 vertex = localToGlobal(Vector2.Zero) + radius * Stage.root.scale * new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));
            return new Vector3(vertex,0);
        }

        private Vector3 getRectVertex(float radius, double rotation) {
            // Snaps the angle to the nearest multiple of π/2 so offsetRotation stays within ±π/4,
            // and radius/cos of it reaches the square's edge; at π/6 the offset is radius/cos(π/6)
            // ≈ 1.155*radius, whose x is exactly radius.
            double phaseRotation = (Math.Round(rotation / (Math.PI / 2))) * (Math.PI / 2);
            double offsetRotation = rotation - phaseRotation;
            double offset = radius / Math.Cos(offsetRotation);
            return getCircleVertex((float) offset, rotation);
        }
    }
}
