/*
 * Variant of the gradient path that keeps color2's RGB and changes only alpha.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Melrelix.Display {

    internal class TrajectoryPathShape : PathGradientLineShape {

        public TrajectoryPathShape(List<Vector2> path, Color color1, Color color2, float width, float borderWidth, int segments) : base(path, color1, color2, width, borderWidth, segments) {
        }

        protected override Color getInterpolatedColor(int index) {
            // Alpha moves from color2.A toward color1.A over a fixed 40 points, not the path
            // length, and stops at 0; going from 255 to 0, point 0 gets 249.
            int alpha = color2.A - (index + 1) * (color2.A - color1.A) / 40;
            alpha = alpha >= 0 ? alpha : 0;
            Color retColor = new Color((int) color2.R, (int) color2.G, (int) color2.B, alpha);
            return retColor;
        }
    }
}
