/*
 * Moves a sprite's anchor back and forth along a straight line through its starting anchor.
 * Initialize computes the two end points, snaps the sprite to one end and starts a linear tween
 * toward the other. Each tween's completion starts the tween back, so the motion loops until
 * dispose removes the sprite's tweens.
 */
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Renderers;
using ActionLib.Motion;
using Melrelix.Location.Abstracts;
using Microsoft.Xna.Framework;
using System;

namespace Melrelix.Location.Components {
	internal class RendererMover : LocController
	{
		private readonly SpriteRenderer _renderer;
		private readonly int _movePeriod;
		private readonly float _distance;
		private readonly float _direction;
		private Vector2 _startAnchor;
		private Vector2 _upAnchor;
		private Vector2 _bottomAnchor;

		public RendererMover(SpriteRenderer renderer, int movePeriod, float distance, float direction)
		{
			_renderer = renderer;
			_movePeriod = movePeriod;
			_distance = distance;
			_direction = direction;
		}

		protected override void onInitialize()
		{
			base.onInitialize();

			_startAnchor = _renderer.sprite.anchor;
			
			// The direction is an angle in radians, with Sin giving the x offset and Cos the y
			// offset, so 0 moves along y. With distance 10 and direction 0, up is start+(0,10) and
			// bottom is start-(0,10).
			_upAnchor = _startAnchor +
				new Vector2(
				_distance * (float)Math.Sin(_direction),
				_distance * (float)Math.Cos(_direction));

			_bottomAnchor = _startAnchor -
				new Vector2(
				_distance * (float)Math.Sin(_direction),
				_distance * (float)Math.Cos(_direction));

			// Starting at the up end makes the first leg a full 2*distance swing, the same length
			// as every later leg.
			_renderer.sprite.anchor = _upAnchor;

			moveForward();
		}

		private void moveForward()
		{
			TweenUtil.tweenSelf(_renderer.sprite)
				.duration(_movePeriod)
				.easing(ActionLib.Motion.Easing.Linear.easeNone)
				.add(DisplayObject.ANCHOR, _bottomAnchor)
				.onComplete(moveBack);
		}

		private void moveBack()
		{
			TweenUtil.tweenSelf(_renderer.sprite)
				.duration(_movePeriod)
				.easing(ActionLib.Motion.Easing.Linear.easeNone)
				.add(DisplayObject.ANCHOR, _upAnchor)
				.onComplete(moveForward);
		}

		protected override void onDispose()
		{
			base.onDispose();

			// This ends the ping-pong chain, since each completed tween would otherwise start the
			// next one.
			TweenUtil.removeSelfTweens(_renderer.sprite);
		}
	}
}
