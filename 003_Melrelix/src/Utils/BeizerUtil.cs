using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Melrelix.Utils
{
    /// <summary>
    /// Smooths a polyline into cubic Bezier curves that pass through its points.
    /// </summary>
    internal static class BeizerUtil
    {
        /// <summary>
        /// Adds the chain p0, c, c, p1, c, c, p2 ...: the handles of each point run parallel to the
        /// line through its neighbours, a sixth of that line long (Catmull-Rom tangents).
        /// </summary>
        public static void AddControlPoints(List<Vector2> output, List<Vector2> path)
        {
            int last = path.Count - 1;
            for (int i = 0; i < last; i++)
            {
                Vector2 prev = path[Math.Max(i - 1, 0)];
                Vector2 next = path[Math.Min(i + 2, last)];
                output.Add(path[i]);
                output.Add(path[i] + (path[i + 1] - prev) / 6f);
                output.Add(path[i + 1] - (next - path[i]) / 6f);
            }
            output.Add(path[last]);
        }

        /// <summary>
        /// Samples each cubic of the chain at segments even steps, then adds the end point.
        /// </summary>
        public static void AddBezierPoints(List<Vector2> output, List<Vector2> controlPoints, int segments)
        {
            for (int i = 0; i + 3 < controlPoints.Count; i += 3)
            {
                for (int j = 0; j < segments; j++)
                {
                    float t = (float)j / segments;
                    float u = 1 - t;
                    output.Add(u * u * u * controlPoints[i] + 3 * u * u * t * controlPoints[i + 1]
                               + 3 * u * t * t * controlPoints[i + 2] + t * t * t * controlPoints[i + 3]);
                }
            }
            output.Add(controlPoints[controlPoints.Count - 1]);
        }
    }
}
