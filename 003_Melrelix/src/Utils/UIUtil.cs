/*
 * Extension methods that fade display objects in and out with tweens, and that wire buttons so a
 * sound plays on press and the handler runs on release. The overloads without a sound argument
 * pass SoundRes.button_interface.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Motion;
using ActionLib.Engine;
using Melrelix.Bundles;
using Melrelix.UserInterface.Buttons;
using ActionLib.Engine.Resources;

namespace Melrelix.Utils
{
	internal static class UIUtil
	{
		public static void showSprite (this DisplayObject displayObject, int duration = 600) {
			// Visible is set and alpha reset to 0 first, so the fade always starts from fully
			// transparent, even on an object already shown.
			displayObject.visible = true;
			displayObject.alpha = 0;
			TweenUtil.tweenSelf (displayObject, duration)
				.add (DisplayObject.ALPHA, 1f);
		}
		
		/// <summary>
		/// The object stays visible until the fade completes; hideAndRemoveSprite detaches it at
		/// that point instead.
		/// </summary>
		public static void hideSprite (this DisplayObject displayObject, int duration = 600) {
			TweenUtil.tweenSelf (displayObject, duration)
				.add (DisplayObject.ALPHA, 0f)
				.onComplete (() => displayObject.visible = false);
		}
		
		public static void hideAndRemoveSprite (this DisplayObject displayObject, int duration = 600) {
			TweenUtil.tweenSelf (displayObject, duration)
				.add (DisplayObject.ALPHA, 0f)
				.onComplete (displayObject.detachFromContainer);
		}
		
		public static void setClickHandler (this SpriteButton button, Action handler, SoundResource sound) {
			// Handlers are added with +=, so calling this twice on one button plays the sound
			// twice and runs the handler twice.
			button.pressEvent += delegate (SpriteButton it) {
				SoundHelper.playUi (sound, false);
			};
			button.releaseEvent += delegate (SpriteButton it) {
				handler ();
			};
		}
		
		public static void setClickHandler (this SpriteButton button, Action handler) {
			setClickHandler (button, handler, SoundRes.button_interface);
		}
		
		public static void setClickHandler (this MelrelixIconButton button, Action handler, SoundResource sound) {
			button.pressEvent += delegate (MelrelixIconButton it) {
				// clickEnabled gates only the sound here; the release handler below runs whatever
				// its value.
				if (button.clickEnabled) {
					SoundHelper.playUi (sound, false);
				}
			};
			button.releaseEvent += delegate (MelrelixIconButton it) {
				handler ();
			};
		}
		
		public static void setClickHandler (this MelrelixIconButton button, Action handler) {
			setClickHandler (button, handler, SoundRes.button_interface);
		}
	}
}
