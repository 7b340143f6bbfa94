/*
 * Draws a filled circle with a soft rim straight to the graphics device. The circle is cut into
 * _segments wedges. Each wedge is one six-vertex triangle strip running from the center to
 * _radius, then out to _radius + _border, where the color fades to alpha 0. Positions are placed
 * in global space and scaled by Stage.root.scale.
 */
using System;
using ActionLib.Display;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Melrelix.Display
{
	internal class CircleShape : ShapeBase
	{
		private readonly Color _color;
		private readonly float _radius;
		private readonly int _segments;
		private float _border;

		public CircleShape(float radius, Color color, float border, int segments)
		{
			_radius = radius;
			_color = color;
			_segments = segments;
			_border = border;
		}

		override public void draw()
		{
			drawCircle();
		}

		private void drawCircle()
		{
			// Angle step per wedge. For example, 32 segments give about 0.196 radians.
			double angleIncrement = Math.PI * 2.0f / _segments;

			for (int i=0; i<_segments; i++)
			{
				// Vertices 0 and 1 both sit at the center. In the 6-vertex strip, 4 triangles
				// result: (0,1,2) has no area, (1,2,3) is the wedge, and (2,3,4) and (3,4,5) form
				// the fading rim.
				var vertices = new VertexPositionColor[6];

				vertices[0].Color = _color;
				vertices[0].Position = getVertex(0, angleIncrement * i);

				vertices[1].Color = _color;
				vertices[1].Position = getVertex(0, angleIncrement * i);

				vertices[2].Color = _color;
				vertices[2].Position = getVertex(_radius, angleIncrement * i);
				
				vertices[3].Color = _color;
				vertices[3].Position = getVertex(_radius, angleIncrement * (i+1));

				// Keeps the RGB of _color and sets alpha to 0, so the rim blends from full color
				// to transparent.
				vertices[4].Color = new Color(_color, (byte)0);
				vertices[4].Position = getVertex(_radius+_border, angleIncrement * i);

				vertices[5].Color = new Color(_color, (byte)0);
				vertices[5].Position = getVertex(_radius+_border, angleIncrement * (i+1));

				Stage.graphicsDevice.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleStrip, vertices, 0, vertices.Length - 2);
			}
		}

		private Vector3 getVertex(float radius, double rotation)
		{
			// The center is this object's origin in global space. The radius is multiplied by
			// Stage.root.scale, not by this object's own scale.
			var v = localToGlobal(Vector2.Zero) + ((radius * (Stage.root.scale))*new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation)));
			return new Vector3(v, 0);
		}
	
	}
}
