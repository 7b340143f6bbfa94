using System;
using Microsoft.Xna.Framework;

namespace Melrelix.Display {
    internal partial class LightingShape {
        /// <summary>
        /// Where the slice edge at rotation meets the mask line, margin below the centre, with the
        /// colour the light has at that distance.
        /// </summary>
        private void getMackedVertex(double margin, double rotation, out Vector3 position, out Color color) {
            double distance = Math.Min(_radius, margin / Math.Sin(rotation));
            position = getCircleVertex((float)distance, rotation);
            color = Color.Lerp(_transparentColor, _color, (float)(distance / _radius));
        }
    }
}
