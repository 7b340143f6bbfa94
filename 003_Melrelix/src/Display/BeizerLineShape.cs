/*
 * Draws a smoothed line. On every draw, drawPath is turned into control points and sampled into a
 * Bezier curve with _segments steps. The result replaces the base PathLineShape path, which the
 * base then draws.
 */
using System;
using System.Collections.Generic;
using ActionLib.Display;

using Melrelix.Utils;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Melrelix.Display
{
	internal class BeizerLineShape : PathLineShape
	{
		protected List<Vector2> drawPath;
		private readonly int _segments;

		/// <summary>
		/// The base gets an empty list to fill. drawPath keeps the caller's list itself, so later
		/// changes to it show on the next draw.
		/// </summary>
		public BeizerLineShape(List<Vector2> path, Color color, float width, float borderWidth, int segments) : base(new List<Vector2>(), color, width, borderWidth)
		{
			drawPath = path;
			_segments = segments;
		}

		public override void draw()
		{
			recomputeBezierPath();
			base.draw();
		}

		protected void recomputeBezierPath()
		{
			// With fewer than 2 points, the previous path is left as it was.
			if (drawPath.Count < 2) return;

			var allPoints = new List<Vector2>();
			BeizerUtil.AddControlPoints(allPoints, drawPath);

			var bezierPoints = new List<Vector2>();
			BeizerUtil.AddBezierPoints(bezierPoints, allPoints, _segments);

			path.Clear();
			bezierPoints.ForEach(vector => path.Add(vector));
		}
	}
}
