/*
 * Draws the inherited path line with a per-point color that runs from near color2 at the first
 * point to color1 at the last, recomputing the colors on every draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melrelix.Display {
    internal class PathGradientLineShape : BeizerLineShape {

        protected readonly Color color1;
        protected readonly Color color2;
        private List<Color> _colors = new List<Color>();

        public PathGradientLineShape(List<Vector2> path, Color color1, Color color2, float width, float borderWidth, int segments) : base(path, color1, width, borderWidth, segments) {
            this.color1 = color1;
            this.color2 = color2;
        }

        public override void draw() {
            if(drawPath.Count<2) return;
            recomputeBezierPath();
            // Rebuilt after recomputeBezierPath and before computePoints, so the list matches the
            // current path length that getVertexColor indexes into.
            _colors.Clear();
            for (int i = 0; i < path.Count; i++) {
                _colors.Add(getInterpolatedColor(i));
            }
            computePoints();
        }

        protected override Color getVertexColor(int index) {
            return _colors[index];
        }

        protected virtual Color getInterpolatedColor(int index) {
            int count = path.Count;
            // Integer steps: channel = color2 - (index+1)*(color2-color1)/count; with 4 points,
            // red 200 in color2 and 0 in color1 gives 150, 100, 50, 0.
            Color retColor = new Color(Math.Abs(color2.R - (index + 1) * (color2.R - color1.R) / count),
                                       Math.Abs(color2.G - (index + 1) * (color2.G - color1.G) / count),
                                       Math.Abs(color2.B - (index + 1) * (color2.B - color1.B) / count),
                                       Math.Abs(color2.A - (index + 1) * (color2.A - color1.A) / count));
            return retColor;
        }
    }
}
