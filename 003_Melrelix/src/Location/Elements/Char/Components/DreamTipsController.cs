/*
 * Shows one of three animated tips above a character and fades it in or out. The three clips
 * depend on the character type and are added as components on initialization. show picks one at
 * random, places it at the character's current position plus offs, plays it, and fades alpha from
 * 0 to 1. hide fades the same clip to 0 and then detaches it from its layer.
 */
using System;
using System.Collections.Generic;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Core;
using ActionLib.Engine.Renderers;
using ActionLib.Motion;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char.Components
{
	public class DreamTipsController : CharController
	{
		public Boolean isVisible = false;

		private Int32 _currentAnimation;
		private List<MovieClipRenderer> _animations = new List<MovieClipRenderer> (3);

		protected override void onInitialize ()
		{
			fillAnimations ();

			foreach (var movieClipRenderer in _animations)
			{
				addComponent (movieClipRenderer);
			}
		}

		public void show ()
		{
			// The isVisible flag stops a second show from replacing the clip that hide must later
			// fade out; _currentAnimation remembers that clip.
			if (isVisible)
			{
				return;
			}
			
			Vector2 offs = V (0, -50);
			
			_currentAnimation = RandomUtil.randomInt (0, 2);
			var renderer = _animations [_currentAnimation];
			// Position is set once here, so the tip does not follow the character afterwards.
			renderer.position = charEntity.position.vector + offs;
			renderer.layer = loc.tipsLayer;
			
			AnimationUtil.play (renderer);

			renderer.clip.alpha = 0;
			TweenUtil.tweenSelf (renderer.clip, 500)
				.add (DisplayObject.ALPHA, 1);
			isVisible = true;
		}

		public void hide ()
		{
			if (!isVisible)
			{
				return;
			}
			
			var renderer = _animations [_currentAnimation];
			TweenUtil.tweenSelf (renderer.clip, 500)
				.add (DisplayObject.ALPHA, 0)
				.onComplete (() => { renderer.layer = null; });
			isVisible = false;
		}

		private void fillAnimations ()
		{
			if (charEntity.type == CharType.GIRL)
			{
				_animations.Add (new MovieClipRenderer (LocBundle.dream_tip2));
				_animations.Add (new MovieClipRenderer (LocBundle.dream_tip3));
				_animations.Add (new MovieClipRenderer (LocBundle.dream_tip5));
			}
			else
			{
				_animations.Add (new MovieClipRenderer (LocBundle.dream_tip1));
				_animations.Add (new MovieClipRenderer (LocBundle.dream_tip4));
				_animations.Add (new MovieClipRenderer (LocBundle.dream_tip5));
			}
		}
	}
}
