/*
 * Draws a polyline from path as three triangle strips: a solid band in the line color and an edge
 * band on each side that fades to transparent. Each path point is converted to global coordinates
 * and turned into four cross points by Geom.GetOrthoPoints, and vertex colors come from
 * getVertexColor so subclasses can vary them per point. draw needs at least two points and
 * recomputes everything on every call.
 */
using ActionLib.Display;
using Melrelix.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Melrelix.Display {
    public class PathLineShape : ShapeBase {
        protected readonly List<Vector2>         path;

        private  readonly     Color          _color;
        private  readonly     Color _colorTransparent;
        private  readonly     float              _width;
        private  readonly     float      _borderWidth;
        private readonly List<Quaternion<Vector2>> _points = new List<Quaternion<Vector2>>();

        public PathLineShape(List<Vector2> path, Color color, float width, float borderWidth) {
            this.path = path;

            _color = color;
            // Same RGB as _color with alpha 0, used for the outer vertex of each edge band.
            _colorTransparent = new Color((int) _color.R, (int) _color.G, (int) _color.B, 0);
            
            // The line width is scaled by the stage root once at construction, while the border
            // width is stored unscaled.
            _width = width*Stage.root.scaleXY;
            _borderWidth = borderWidth;
        }

        protected void computePoints() {
            int lengthMinors = path.Count - 1;
            // Width passed for the outer cross points: the line width plus one border on each
            // side, so width 10 and border 2 give 14.
            float borderWidth = _width + (_borderWidth * 2);

            _points.Clear();
            for (int i = 0; i < lengthMinors; i++) {
                Vector2 prev = localToGlobal(path[i]);
                Vector2 next = localToGlobal(path[i + 1]);
                Quaternion<Vector2> points = Geom.GetOrthoPoints(prev, prev, next, _width, borderWidth);
                _points.Add(points);
            }
            // The last point has no following point, so its cross points use the direction from
            // the previous point to it; this needs at least two points.
            Quaternion<Vector2> pointsLast = Geom.GetOrthoPoints(localToGlobal(path[path.Count - 1]), localToGlobal(path[path.Count - 2]), localToGlobal(path[path.Count - 1]), _width, borderWidth);
            _points.Add(pointsLast);

            // Two vertices per path point in each strip, so 3 points give 6 vertices and 4
            // triangles per strip.
            VertexPositionColor[] vertices   = new VertexPositionColor[_points.Count * 2];
            VertexPositionColor[] vetices    = new VertexPositionColor[_points.Count * 2];
            VertexPositionColor[] veticesBorders = new VertexPositionColor[_points.Count * 2];
            for (int i = 0; i < _points.Count; i++) {
                initializeTriangleStrip(vertices, vetices, veticesBorders, i);
            }

            Stage.graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vertices,  0, vertices.Length - 2);
            Stage.graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, vetices,   0, vetices.Length - 2);
            Stage.graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleStrip, veticesBorders, 0, veticesBorders.Length - 2);
        }

        /// <summary>
        /// Fills the pair at 2*index in each strip: cross points 0 and 1 for one edge band, 1 and 2
        /// for the solid band, and 2 and 3 for the other edge band.
        /// </summary>
        private void initializeTriangleStrip(VertexPositionColor[] vertices, VertexPositionColor[] veticesBorder1, VertexPositionColor[] veticesBorder2, int index) {
            int coef = index * 2;
            veticesBorder1[0 + coef].Color = _colorTransparent;
            veticesBorder1[0 + coef].Position = new Vector3(_points[index].objectAtIndex(0), 0);
            veticesBorder1[1 + coef].Color = getVertexColor(index);
            veticesBorder1[1 + coef].Position = new Vector3(_points[index].objectAtIndex(1), 0);
            vertices[0 + coef].Color = getVertexColor(index);
            vertices[0 + coef].Position = new Vector3(_points[index].objectAtIndex(1), 0);
            vertices[1 + coef].Color = getVertexColor(index);
            vertices[1 + coef].Position = new Vector3(_points[index].objectAtIndex(2), 0);
            veticesBorder2[0 + coef].Color = getVertexColor(index);
            veticesBorder2[0 + coef].Position = new Vector3(_points[index].objectAtIndex(2), 0);
            veticesBorder2[1 + coef].Color = _colorTransparent;
            veticesBorder2[1 + coef].Position = new Vector3(_points[index].objectAtIndex(3), 0);
        }

        public override void draw() {
            if(path.Count<2) return;
            computePoints();
        }

        protected virtual Color getVertexColor(int index) {
            return _color;
        }
    }
}
