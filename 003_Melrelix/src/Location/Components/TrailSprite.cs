/*
 * Draws a fading trail as textured segments between recent points kept in a fixed-size ring
 * buffer. _head is the newest point, _tail is the oldest point still drawn, and -1 in both marks
 * the trail empty. addPoint keeps points at least minDistance apart and overwrites the oldest once
 * the buffer is full. While on stage, each frame ages every point by trailSpeed, and draw walks
 * from head back to tail, one segment per adjacent pair. After deactivate, the sprite detaches
 * itself once every point has died.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;
using System;

namespace Melrelix.Location.Components {
	internal struct TrailPoint {
		public Vector2 position;
		public float time;

		public TrailPoint(Vector2 position)
		{
			this.position = position;
			this.time = 1f;
		}

		public bool isAlive()
		{
			return time > 0f;
		}

		public void addTime(float timeSpeed)
		{
			time -= timeSpeed;
		}
	}

	internal class TrailSprite : DisplayObject
	{
		public static readonly int DEF_MIN_DISTANCE = 5;

		private TrailPoint[] _points;
		private int _head;
		private int _tail;

		private bool _isActive;
		private float _trailSpeed;
		private float _minDistance;
		/// <summary>
		/// Cached square of minDistance, so addPoint can compare against DistanceSquared without a
		/// square root.
		/// </summary>
		private float _minDistanceSq;

		private float _overlapMult = 0.5f;

		private SpriteResource _resource;

		public bool paused = false;

		public TrailSprite(
			SpriteResource resource,
			int maxPoints = 50,
			float trailSpeed = 0.1f)
		{
			_resource = resource;
			_trailSpeed = trailSpeed;
			_points = new TrailPoint[maxPoints];
			this.minDistance = DEF_MIN_DISTANCE;
			setEmpty();

			this.addedToStageEvent += onAddedToStage;
			this.removedFromStageEvent += onRemovedFromStage;
		}

		public float trailSpeed
		{
			get { return _trailSpeed; }
			set { _trailSpeed = value; }
		}

		public float minDistance
		{
			get { return _minDistance; }
			set {
				_minDistance = value;
				_minDistanceSq = _minDistance * _minDistance; 
			}
		}

		public float overlapMult
		{
			get { return _overlapMult; }
			set { _overlapMult = value; }
		}

		private void onAddedToStage(DisplayObject obj)
		{
			_isActive = true;

			Stage.enterFrameEvent += this.update;
		}

		private void onRemovedFromStage(DisplayObject obj)
		{
			Stage.enterFrameEvent -= this.update;

			setEmpty();
		}

		private void update()
		{
			if (paused)
				return;

			// Only a deactivated trail with no points left removes itself; an active empty trail
			// keeps waiting for points.
			if (!_isActive && isEmpty())
			{
				detachFromContainer();
				return; 
			}

			updatePoints();
		}

		public void deactivate()
		{
			_isActive = false;
		}

		private void updatePoints()
		{
			// Ages points from newest toward _tail. Older points hold less time, so the first dead
			// one found becomes the new _tail: it stays as the far end of the last segment, and
			// everything older is dropped.
			int pointer = _head;
			while (pointer != _tail)
			{
				_points[pointer].addTime(_trailSpeed);

				//if first found is already dead, we can quit
				if (!_points[pointer].isAlive())
				{
					_tail = pointer;
				}
				else
				{
					pointer = moveBackward(pointer);
				}
			}

			// A single point is both head and tail, which the loop above never reaches.
			if (_head != -1 && _head == _tail)
			{
				_points[_head].addTime(_trailSpeed);
			}

			//last element turned out to be dead -> remove it
			if (_head != -1 && !_points[_head].isAlive())
			{
				setEmpty();
			}
		}

		public void addPoint(Vector2 point)
		{
			if (isEmpty())
			{
				addPointInternal(point);
				return;
			}

			Vector2 lastPosition = _points[_head].position;
			float distance = Vector2.DistanceSquared(lastPosition, point);

			if (distance < _minDistanceSq)
				return;
			
			addPointInternal(point);
		}
		
		private void addPointInternal(Vector2 point)
		{
			// From empty, _head moves from -1 to 0 and _tail is set to 0. When the ring is full,
			// _head lands on _tail and the oldest point is pushed out, so at most maxPoints points
			// (default 50) are kept.
			_head = moveForward(_head);

			//add only first element
			if (_tail == -1)
			{
				_tail = 0;
			}
			//discard first element to cycle head
			else if (_head == _tail)
			{
				_tail = moveForward(_tail);
			}

			_points[_head] = new TrailPoint(point);

			//add time to equalize head with past
			_points[_head].time += _trailSpeed;
		}

		public override void draw()
		{
			if (_head < 0 || _head == _tail)
				return;

			int pointer = _head;
			while (pointer != _tail)
			{
				TrailPoint start = _points[pointer];
				pointer = moveBackward(pointer);
				TrailPoint end = _points[pointer];

				drawSegment(start, end); 
			}
		}

		private void drawSegment(TrailPoint start, TrailPoint end)
		{
			SheetFrame frame = _resource.frames[0];

			float distance = Vector2.Distance(start.position, end.position);

			Rectangle rect = frame.textureBounds;

			float minWidth = 10f/frame.textureScale;
			// The slice width follows the age gap, and its offset grows as the start point fades.
			// With rect.Width 100, start.time 1 and end.time 0.5, the slice is 50 wide at offset
			// 0.
			int width = (int) Math.Max(rect.Width*(start.time - end.time), minWidth);
			int xOffset = MathUtil.claimInt(rect.Width*(1 - start.time), 0, rect.Width);

			// Stretches the slice over the segment length plus an overlap proportional to the
			// scaled texture height and start.time. Neighbouring segments therefore overlap at the
			// joints, and the overlap shrinks as they fade.
			float xScale = (distance + _overlapMult*rect.Height*frame.textureScale*start.time)/width;
			Vector2 scale = new Vector2(xScale, frame.textureScale);

			Rectangle rrect = new Rectangle(rect.X + xOffset, rect.Y, width, rect.Height);

			//draw shifted to distance from start to end
			Vector2 position = 0.5f*(start.position + end.position);

			//angle of rotation
			float angle = (float) GeomUtil.getAngle(start.position, end.position);

			Vector2 rotationAnchor = new Vector2(0.5f*rrect.Width, 0.5f*rrect.Height);

			draw(frame.texture, 1f, rrect, position, angle, scale, rotationAnchor,
				compositeColor, TextureFlip.None);
		}

		private int moveForward(int pointer)
		{
			pointer++;
			if (pointer == _points.Length)
			{
				pointer = 0;
			}
			return pointer;
		}

		private int moveBackward(int pointer)
		{
			pointer--;
			if (pointer < 0)
			{
				pointer = _points.Length - 1;
			}
			return pointer;
		}

		private void setEmpty()
		{
			_head = -1;
			_tail = -1;
		}

		private bool isEmpty()
		{
			return _head < 0;
		}
	}
}
