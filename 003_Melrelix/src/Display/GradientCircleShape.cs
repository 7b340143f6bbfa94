/*
 * Draws concentric rings whose color blends from one radius to the next. radiuces and colors are
 * parallel lists: ring i spans radiuces[i] to radiuces[i+1] and goes from colors[i] inside to
 * colors[i+1] outside. The unit direction for each of the _segments angles is computed once in the
 * constructor. Every draw then sends one triangle strip per ring, in global space and scaled by
 * Stage.root.scale.
 */
using System;
using System.Collections.Generic;

using ActionLib.Display;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Melrelix.Display
{
	public class GradientCircleShape : ShapeBase
	{
		public List<float> radiuces { get; private set; }
		public List<Color> colors { get; private set; }

		private readonly int _segments;
		private Vector2[] _segmentsData;

		public GradientCircleShape(List<float> radiuces, List<Color> colors, int segments)
		{
			this.radiuces = radiuces;
			this.colors = colors;
			_segments = segments;
			_segmentsData = new Vector2[segments];

			intialize();
		}

		private void intialize()
		{
			double angleIncrement = Math.PI * 2.0f / _segments;

			for (int i=0; i<_segments; i++)
			{
				double angle = angleIncrement * i;
				_segmentsData[i] = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
			}
		}

		override public void draw()
		{
			// N radii give N-1 rings, so three radii draw two. colors needs at least as many
			// entries as radiuces.
			for (int i=0; i<radiuces.Count-1; i++)
			{
				drawRing(i);
			}
		}

		private void drawRing(int index)
		{
			Vector2 global = localToGlobal(Vector2.Zero);

			// Each segment adds 4 vertices, at angles i and i+1 on the inner and outer radius. The
			// next segment starts where this one ends, so the joins between segments form
			// triangles with no area.
			var vertices = new VertexPositionColor[_segments*4];

			for (int i=0; i<_segments; i++)
			{
				int m = (int)(i*4);

				vertices[0 + m].Color = colors[index];
				vertices[0 + m].Position = getVertex(global, index, i);

				vertices[1 + m].Color = colors[index+1];
				vertices[1 + m].Position = getVertex(global, index + 1, i);

				vertices[2 + m].Color = colors[index];
				vertices[2 + m].Position = getVertex(global, index, i+1);

				vertices[3 + m].Color = colors[index+1];
				vertices[3 + m].Position = getVertex(global, index + 1, i+1);
			}

			Stage.graphicsDevice.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleStrip, vertices, 0, vertices.Length - 2);
		}

		private Vector3 getVertex(Vector2 global, int radiusIndex, int rotation)
		{
			// Angle index _segments wraps to 0, so the last segment closes on the first direction.
			// With 8 segments, segment 7 ends at index 0.
			int rotationIndex = rotation != _segments ? rotation : 0;
			var v = global + ((radiuces[radiusIndex] * (Stage.root.scale))* _segmentsData[rotationIndex]);

			return new Vector3(v, 0);
		}

	}
}
