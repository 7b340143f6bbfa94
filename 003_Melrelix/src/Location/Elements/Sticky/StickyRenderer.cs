/*
 * Draws a sticky as a back sprite, a front sprite and an optional additional front sprite, each
 * tied to the parent entity's position and rotation. After a character hit, processCharCollision
 * sets a negative amplitude and turns updates on. onUpdate then decays the amplitude each tick,
 * scales the front and back sprites out of phase and shifts their anchors. It resets their scale
 * and turns updates off once the amplitude reaches zero.
 */
using System;
using ActionLib.Display.Utils;
using ActionLib.Engine.Renderers;
using ActionLib.Engine.Resources;
using Melrelix.Location.Abstracts;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Sticky
{

	public class StickyRenderer : LocController
	{
		private readonly SpriteResource _backResource;
		private readonly SpriteResource _frontResource;
		private readonly SpriteResource _additionalFrontResource;
		
		private SpriteRenderer _frontRenderer;
		private SpriteRenderer _backRenderer;
		private SpriteRenderer _additionalFrontRenderer;
		
		private Vector2 _anchorPoint;
		private Vector2 _frontAnchor;
		private Vector2 _backAnchor;
		
		private float _phase;
		private float _amplitude;

		protected ActorEntity sticky;
		
		public StickyRenderer(SpriteResource backResource, SpriteResource frontResource, SpriteResource additionalFrontResource = null)
		{
			_backResource = backResource;
			_frontResource = frontResource;
			_additionalFrontResource = additionalFrontResource;
		}

		override protected void onInitialize()
		{
			base.onInitialize();
			
			// The parent must be an ActorEntity, because addRenderer reads its position and
			// rotation.
			sticky = (ActorEntity) parent;

			if(_additionalFrontResource != null)
			{
				// This is read before any addRenderer call, because addRenderer falls back on this
				// anchor for sprites whose resource has no p_anchor of its own.
				_additionalFrontResource.points.TryGetValue("p_anchor", out _anchorPoint);
			}
			
			_backRenderer = new SpriteRenderer(_backResource);
			addRenderer(_backRenderer);
			// Captured after addRenderer, so the base anchor already reflects the p_anchor choice
			// that onUpdate offsets from.
			_backAnchor = _backRenderer.sprite.anchor;
			_backRenderer.layer = loc.backElementsLayer;
			
			_frontRenderer = new SpriteRenderer(_frontResource);
			addRenderer(_frontRenderer);
			_frontAnchor = _frontRenderer.sprite.anchor;
			_frontRenderer.layer = loc.stickyFrontLayer;
			
			// Subclass hook that runs once the back and front renderers exist.
			createReflector();
			
			if(_additionalFrontResource != null)
			{
				_additionalFrontRenderer = new SpriteRenderer(_additionalFrontResource);
				addRenderer(_additionalFrontRenderer);
				_additionalFrontRenderer.layer = loc.stickyFrontLayer;
			}
		}

		virtual protected void createReflector()
		{
		}

		public void processCharCollision(Vector2 velocity)
		{
			if(!isInitialized)
				return;
			
			// A faster hit gives a deeper dip. Speed 5 gives -0.05, which takes about 17 updates
			// of +0.003 to reach zero.
			_amplitude = - 0.01f * velocity.Length();
			_phase = 0f;
			isUpdatable = true;
		}

		override protected void onUpdate()
		{
			_phase += 0.1f;
			_amplitude += 0.003f;

			if(_amplitude < 0f)
			{
				// Caps the dip at -0.1. Speed 20 starts at -0.2, is clamped on the first update
				// and then needs about 34 more ticks.
				_amplitude = MathHelper.Clamp(_amplitude, -0.1f, 0.1f);
				
				_frontRenderer.scaleXY = 1f + _amplitude * (float) Math.Cos(_phase);
				_backRenderer.scaleXY = 1f + _amplitude * (float) Math.Sin(_phase);
			}

			// Shifts each sprite's own anchor by half the size change, so a 100 px sprite at scale
			// 1.1 moves its anchor by 5 px.
			_frontRenderer.sprite.anchor = _frontAnchor + 0.5f * _frontRenderer.sprite.internalBounds.sizeVector() * (_frontRenderer.scaleXY - 1f);
			_backRenderer.sprite.anchor = _backAnchor + 0.5f * _backRenderer.sprite.internalBounds.sizeVector() * (_backRenderer.scaleXY - 1f);

			if(_amplitude >= 0f)
			{
				_frontRenderer.scaleXY = 1f;
				_backRenderer.scaleXY = 1f;
				
				isUpdatable = false;
			}
		}

		private void addRenderer(SpriteRenderer renderer)
		{
			// Ties the renderer to the entity's position and rotation.
			renderer.renderPosition = sticky.position;
			renderer.renderRotation = sticky.rotation;

			Vector2 res;
			renderer.sprite.anchor = renderer.resource.points.TryGetValue("p_anchor", out res) ? res : _anchorPoint;

			addComponent(renderer);
		}
	}
}
