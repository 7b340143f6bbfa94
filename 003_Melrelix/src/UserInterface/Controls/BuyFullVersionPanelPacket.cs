/*
 * Shows a full-version offer: a centred basket button, a coloured caption above it, and a
 * container that plays one randomly chosen animation at a time. Once the panel is on stage, a
 * per-frame countdown replaces the animation with a new random pick every 3 to 6 seconds. Clicks
 * run the supplied action, or by default open the capture dialog leading to the full version for
 * this location. Removal from stage detaches every stage and frame handler.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Resources;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.UserInterface.Buttons;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls
{
	internal class BuyFullVersionPanelPacket : AppControl
	{
		private const int MIN_PLAY_TIME = 3000;
		private const int MAX_PLAY_TIME = 6000;
		
		private readonly string _locationName;
		private readonly Action _clickAction;
		
		/// <summary>
		/// Shared by all instances; startAnimation picks from it at random on each restart.
		/// </summary>
		private static List<MovieClipResource> _animations = new List<MovieClipResource>
			{
				CommonBundle.buy_full_version_animation_1,
				CommonBundle.buy_full_version_animation_2
			};
		
		private DisplayContainer _animationsContainer;
		private MovieClip _currentAnimation;
		/// <summary>
		/// Frames remaining before the next animation swap; onEnterFrame decrements it once per
		/// frame.
		/// </summary>
		private int _time;
		
		public BuyFullVersionPanelPacket(string locationName, Action clickAction = null)
		{
			_locationName = locationName;
			_clickAction = clickAction;
			
			construct();
			
			addedToStageEvent += onAddedToStage;
			removedFromStageEvent += onRemovedFromStage;
		}

		private void onRemovedFromStage(DisplayObject obj)
		{
			// All three handlers are detached here, so after removal the panel neither counts
			// frames nor restarts an animation if added to stage again.
			addedToStageEvent -= onAddedToStage;
			removedFromStageEvent -= onRemovedFromStage;
			enterFrameEvent -= onEnterFrame;
		}

		private void onAddedToStage(DisplayObject obj)
		{
			enterFrameEvent += onEnterFrame;
			startAnimation();
		}

		private void onEnterFrame()
		{
			_time--;
			
			// The swap happens once the count drops below zero, so it runs one frame after
			// reaching zero.
			if (_time < 0)
			{
				startAnimation();
			}
		}
		
		private void startAnimation()
		{
			// A random duration between MIN_PLAY_TIME and MAX_PLAY_TIME is converted to a frame
			// count by Stage.timeToFrames.
			_time = Stage.timeToFrames(RandomUtil.randomInt(MIN_PLAY_TIME, MAX_PLAY_TIME));
			
			if (_currentAnimation != null)
			{
				// Detaches the previous clip before creating the next, so the container holds at
				// most one animation.
				_currentAnimation.parent = null;
			}
			
			_currentAnimation = new MovieClip(ListUtil.getRandomItem(_animations));
			_currentAnimation.parent = _animationsContainer;
			AnimationUtil.playToEnd(_currentAnimation);
		}
		
		private void construct()
		{
			_animationsContainer = new DisplayContainer();
			
			// Takes the first word of the caption. Its measured width plus 5 becomes the caption's
			// line width, so the centred text wraps at about the width of that word.
			Regex textRepLen = new Regex(@"\b(\w+)");
			string fullVersionString = messages.fullVersion;
			Match textRepLenMatch = textRepLen.Match(fullVersionString);
			string reproLen = textRepLenMatch.Groups[0].Value;
			
			TextLabel text = new TextLabel(AppFont.FONT_25);
			text.text = reproLen;
			
			TextField clickText = new TextField(AppFont.FONT_25);
			clickText.hAlignment = HAlign.CENTER;
			clickText.lineWidth = text.textWidth + 5;
			clickText.text = messages.fullVersion;
			clickText.color = new Color(0, 0, 102);
			// The caption is placed 120 px above the panel origin.
			clickText.position = V(0, -120);
			
			MelrelixIconButton button = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_basket);
			
			// A supplied action replaces the default navigation; only one of the two handlers is
			// attached.
			if (_clickAction != null)
			{
				button.clickAction += _clickAction;
			}
			else
			{
				button.clickAction += onBuyButton;
			}
			
			// Offsets the button by half its bounds, which centres it on the panel origin.
			button.position = V(-button.internalBounds.Width * 0.5f, -button.internalBounds.Height * 0.5f);
			
			_animationsContainer.parent = this;
			clickText.parent = this;
			button.parent = this;
		}

		private void onBuyButton()
		{
			Navigation.showCaptureDialog(delegate ()
			{
				Navigation.gotoFullVersion(_locationName);
			}, null, Navigation.Transitions.QUICK);
		}
	}
}
