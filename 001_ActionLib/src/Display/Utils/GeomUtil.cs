using System;
using Microsoft.Xna.Framework;

namespace ActionLib.Display.Utils
{
    public static class GeomUtil
    {
        /// <summary>
        /// The rectangle (0, 0, X, Y).
        /// </summary>
        public static Rectangle toRect(Point size)
        {
            return new Rectangle(0, 0, size.X, size.Y);
        }

        /// <summary>
        /// The rectangle (0, 0, X, Y), with the size truncated to whole units.
        /// </summary>
        public static Rectangle toRect(this Vector2 size)
        {
            return new Rectangle(0, 0, (int)size.X, (int)size.Y);
        }

        public static Vector2 sizeVector(this Rectangle rectangle)
        {
            return new Vector2(rectangle.Width, rectangle.Height);
        }

        public static Vector2 posVector(this Rectangle rectangle)
        {
            return new Vector2(rectangle.X, rectangle.Y);
        }

        /// <summary>
        /// Angle in radians of the direction from one point to another (0 along +x, clockwise on
        /// screen).
        /// </summary>
        public static double getAngle(Vector2 from, Vector2 to)
        {
            return Math.Atan2(to.Y - from.Y, to.X - from.X);
        }

        /// <summary>
        /// The point on the circle of the radius around center, in the direction of point.
        /// </summary>
        public static Vector2 projectPoint(Vector2 point, Vector2 center, float radius)
        {
            Vector2 direction = point - center;
            direction.Normalize();
            return center + direction * radius;
        }
    }
}
