/*
 * Draws a smoothed line as a strip of textured quads using the first frame of LocBundle.loc_pixel.
 * Each draw rebuilds the Bezier path from drawPath and converts each point to global space.
 * Geom.GetOrthoPoints gives one set of offset points per path point, and a quad between each pair
 * of neighbouring sets is sent through Stage.drawBatch. Nothing is drawn when the composite alpha
 * is 0.
 */
using System;
using System.Collections.Generic;
using ActionLib.Display;

using Melrelix.Utils;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Melrelix.Bundles;

namespace Melrelix.Display
{
	internal class BeizerLineTexture : Sprite
	{
		protected List<Vector2> drawPath;
		protected List<Vector2> path = new List<Vector2>();

		private Color _color;
		private readonly float _width;
		private readonly int _segments;

		private List<Quaternion<Vector2>> _points = new List<Quaternion<Vector2>>();

		private Texture2D _texture;
		private SpriteQuad _pixelQuad;

		public BeizerLineTexture(List<Vector2> path, Color color, float width, float borderWidth, int segments) 
		{
			drawPath = path;
			_color = color;
			_width = width;
			_segments = segments;

			_texture = LocBundle.loc_pixel.frames[0].texture;
		}

		override public void draw()
		{
			// A fully transparent line skips the Bezier rebuild as well as the drawing.
			if (this.compositeColor.A == 0) return;

			_pixelQuad = quad;

			recomputeBezierPath();
			computePoints();
		}

		protected void computePoints()
		{
			if (path.Count < 2) return;

			// count is the number of segments. The loop below adds one point set for the start of
			// each segment.
			int count = path.Count - 1;

			float bw = _width;
			_points.Clear();

			for (int i=0; i<count; i++)
			{
				Vector2 pm1 = localToGlobal(path[i]);
				Vector2 pp1 = localToGlobal(path[i+1]);
				var q1 = Melrelix.Utils.Geom.GetOrthoPoints(pm1, pm1, pp1, _width, bw);
				_points.Add(q1);
			}
			// The last point has no next point, so its offsets are taken along the direction from
			// the second-to-last point to it. A 4-point path gives 3 loop sets plus this one, for
			// 4 sets and 3 quads.
			var q2 = Melrelix.Utils.Geom.GetOrthoPoints(localToGlobal(path[path.Count-1]), localToGlobal(path[path.Count-2]), localToGlobal(path[path.Count-1]), _width, bw);
			_points.Add(q2);

			// Each quad joins set i-1 at its top edge to set i at its bottom edge, using the first
			// and fourth offset points as the two sides.
			for (int i=1; i<_points.Count; i++)
			{
				var quad1 = _points[i];
				var quad2 = _points[i - 1];

				this._pixelQuad = quad;
				_pixelQuad.updateColor(ref this._color);
				this._pixelQuad.leftTop.Position = new Vector3(quad2.first, 0);
				this._pixelQuad.leftBottom.Position = new Vector3(quad1.first, 0);
				this._pixelQuad.rightTop.Position = new Vector3(quad2.fourth, 0);
				this._pixelQuad.rightBottom.Position = new Vector3(quad1.fourth, 0);

				Stage.drawBatch.draw(this._texture, ref this._pixelQuad);
			}
		}

		protected void recomputeBezierPath()
		{
			if (drawPath.Count < 2) return;

			var allPoints = new List<Vector2>();
			BeizerUtil.AddControlPoints(allPoints, drawPath);

			var bezierPoints = new List<Vector2>();
			BeizerUtil.AddBezierPoints(bezierPoints, allPoints, _segments);

			path.Clear();
			bezierPoints.ForEach(vector => path.Add(vector));
		}

		virtual protected Color getVertexColor(int index)
		{
			return _color;
		}
	}
}
