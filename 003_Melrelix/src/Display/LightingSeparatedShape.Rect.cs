using System;
using Microsoft.Xna.Framework;

namespace Melrelix.Display {
    internal partial class LightingSeparatedShape {
        /// <summary>
        /// The point of the square outline at rotation; its alpha grows with the distance from the
        /// centre and is full at the corners.
        /// </summary>
        private void getRectAVertex(double rotation, out Vector3 position, out Color color) {
            double offsetRotation = rotation - Math.Round(rotation / (Math.PI / 2)) * (Math.PI / 2);
            double distance = _radius / Math.Cos(offsetRotation);
            position = getVertex(distance, rotation);
            color = Color.Lerp(new Color(_color, 0), _color, (float)(distance / _maxRadius));
        }
    }
}
