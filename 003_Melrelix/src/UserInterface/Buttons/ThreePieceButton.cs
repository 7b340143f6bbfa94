/*
 * Draws a horizontally stretchable button from two three-slice panels, one for the released look
 * and one for the pressed look, with only one shown at a time. Input arrives through the IButton
 * callbacks. Press swaps to the pressed panel and plays the optional sound. Release swaps back and
 * runs the optional click action. Leave swaps back without running it. Setting size resizes both
 * panels and the hit rectangle through validate.
 */
using System;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Resources;
using ActionLib.UserInterface.Controls;
using Melrelix.Bundles;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Buttons
{
	internal class ThreePieceButton : ControlBase, IButton
	{
		private Action _clickAction;
		private SoundResource _clickSound;
		private Slice3HPanel _upState;
		private Slice3HPanel _downState;

		/// <summary>
		/// Chains to the two-resource constructor, so both panels exist before the parent is
		/// attached.
		/// </summary>
		public ThreePieceButton(DisplayContainer parent, SpriteResource upRes, SpriteResource downRes) : this(upRes, downRes)
		{
			this.parent = parent;
		}

		public ThreePieceButton(SpriteResource upRes, SpriteResource downRes)
		{
			_upState = new Slice3HPanel(upRes);
			_upState.parent = this;
			_downState = new Slice3HPanel(downRes);
			_downState.parent = this;
			
			// Starts in the released look, so only the up panel is visible.
			setReleasedState();
		}

		public override Vector2 size
		{
			get
			{
				return base.size;
			}
			set
			{
				// Only the width is taken from the caller: the height is always forced to the up
				// panel's height, so assigning (300, 999) gives (300, upHeight).
				base.size = V(value.X, _upState.height);
				validate();
			}
		}

		public Action clickAction
		{
			set
			{
				_clickAction = value;
			}
		}

		/// <summary>
		/// Disabled buttons draw at half opacity.
		/// </summary>
		protected override void onEnabledChange()
		{
			this.alpha = !enabled ? 0.5f : 1f;
		}

		/// <summary>
		/// Stays at its default until size is first assigned, because only validate sets it.
		/// </summary>
		public Rectangle hitArea { get; private set; }

		public SoundResource clickSound
		{
			set
			{
				_clickSound = value;
			}
		}

		public void onButtonPress()
		{
			setPressedState();
			if (_clickSound != null)
			{
				SoundHelper.playUi(_clickSound, false);
			}
		}

		public void onButtonRelease()
		{
			setReleasedState();
			if (_clickAction != null)
			{
				_clickAction();
			}
		}

		public void onButtonLeave()
		{
			setReleasedState();
		}

		private void setReleasedState()
		{
			_upState.visible = true;
			_downState.visible = false;
		}

		private void setPressedState()
		{
			_upState.visible = false;
			_downState.visible = true;
		}

		public void validate()
		{
			_upState.size = size;
			_downState.size = size;
			hitArea = GeomUtil.toRect(size);
		}
	}
}
