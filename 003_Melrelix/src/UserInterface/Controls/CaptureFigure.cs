/*
 * Displays a numbered figure over a pressable background. The figure number selects the frame of
 * the figure sprite. The inner button's press, leave and release events are re-raised as this
 * control's own events, with the control itself as the argument, so listeners can tell which
 * figure was touched.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using Melrelix.Abstracts;
using Melrelix.Bundles;

namespace Melrelix.UserInterface.Controls
{
	internal class CaptureFigure : AppControl
	{
		private Sprite _figureSprite;
		private int _figureNum;
		private SpriteButton _button;
		
		public event Action<CaptureFigure> pressEvent;
		public event Action<CaptureFigure> releaseEvent;
		public event Action<CaptureFigure> leaveEvent;
		
		public CaptureFigure()
		{
			construct();
		}
		
		public int figureNum
		{
			get
			{
				return _figureNum;
			}
			set
			{
				_figureNum = value;
				// The number is used directly as the sprite frame index.
				_figureSprite.currentFrame = _figureNum;
			}
		}
		
		private void construct()
		{
			_button = new SpriteButton(CommonBundle.capture_back);
			_figureSprite = new Sprite(CommonBundle.capture_figures);
			_button.parent = this;
			// Parented after the button, so the figure is added on top of the background.
			_figureSprite.parent = this;
			
			_button.pressEvent += onPress;
			_button.leaveEvent += onLeave;
			_button.releaseEvent += onRelease;
		}
		
		private void onRelease(SpriteButton obj)
		{
			EventUtil.dispatch(releaseEvent, this);
		}

		private void onLeave(SpriteButton obj)
		{
			EventUtil.dispatch(leaveEvent, this);
		}

		private void onPress(SpriteButton obj)
		{
			EventUtil.dispatch(pressEvent, this);
		}
	}
}
