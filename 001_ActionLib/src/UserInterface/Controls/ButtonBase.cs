/*
 * Base for clickable controls. Press switches to the pressed look and plays a click sound. Release
 * restores the look and dispatches clickAction with the button. Leave restores the look without
 * dispatching. Subclasses supply the two state methods.
 */
using ActionLib.Display;
using System;

using ActionLib.Display.Utils;
using ActionLib.Common.Utils;

using ActionLib.Engine.Media;
using ActionLib.Engine.Resources;

using Microsoft.Xna.Framework;


namespace ActionLib.UserInterface.Controls
{
	public abstract class ButtonBase : ControlBase, IButton
	{
		public new static SoundResource defaultSound;

		public Action<ButtonBase> clickAction;
		public SoundResource clickSound;

		public Rectangle? customHitArea;

		protected ButtonBase()
		{
		}

		protected ButtonBase(MovieClipResource resource)
			: base(resource)
		{
		}

		public virtual Rectangle hitArea
		{
			get
			{
				// Without a custom area, the hit area is size.toRect(); a set customHitArea
				// replaces it entirely.
				return customHitArea == null ? size.toRect() : (Rectangle)customHitArea;
			}
		}

		public void onButtonPress()
		{
			setPressedState();

			if ((clickSound != null) || (defaultSound != null))
			{
				// The button's own clickSound takes precedence over the shared defaultSound, and
				// with neither set no sound plays.
				SoundPlayer.instance.play(clickSound != null ? clickSound : defaultSound);
			}

		}
		public void onButtonRelease()
		{
			setReleasedState();

			EventUtil.dispatch (clickAction, this);
		}

		public void onButtonLeave()
		{
			setReleasedState();
		}

		protected abstract void setPressedState();
		protected abstract void setReleasedState();

	}
}
