/*
 * Builds a result banner with a centred yellow caption between two tape strips and their shadows.
 * The right-hand pieces are mirror copies of the left ones made with a negative X scale. The tape
 * type picks the tape colour and shifts and scales only the shadows. The text property passes its
 * value on to the caption, which starts with messages.greate.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using ActionLib.Motion;
using ActionLib.Motion.Easing;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Display;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls
{
	class ResultLabel : AppControl
	{
		private LimitedWidthTextField _caption;

		private string _text;

		private readonly TapeType _type;

		public ResultLabel (TapeType type = TapeType.BLUE)
		{
			_type = type;
			construct ();
		}

		#region TapeType enum

		/// <summary>
		/// REGULAR and PLATINUM are aliases with the same values as BLUE and PURPLE, so the PURPLE
		/// checks below also match PLATINUM.
		/// </summary>
		public enum TapeType
		{
			BLUE,
			PURPLE,
			REGULAR = BLUE,
			PLATINUM = PURPLE
		}

		#endregion

		public string text
		{
			get { return _text; }
			set
			{
				_text = value;
				_caption.text = _text;
			}
		}

		void construct ()
		{
			// Only the shadows get this scale; for purple, tape1Shadow sits at x = 40 minus 1.13
			// times its width and y = -62.15.
			var scale = _type == TapeType.PURPLE ? 1.13f : 1f;
			var y = _type == TapeType.PURPLE ? -55 : -50;
			var x1 = _type == TapeType.PURPLE ? 40 : 35;
			var x2 = _type == TapeType.PURPLE ? -80 : -35;

			var tapeResource = _type == TapeType.PURPLE ? CommonBundle.tape_purple : CommonBundle.tape_blue;

			var tape1Shadow = new Sprite (CommonBundle.tape_shadow);
			tape1Shadow.parent = this;
			tape1Shadow.position = V (-tape1Shadow.width * scale + x1, y * scale);
			tape1Shadow.scaleXY = scale;

			var tape2Shadow = new Sprite (CommonBundle.tape_shadow);
			// The negative X scale flips the sprite so it extends left from its x; placing it at
			// plus its width makes it mirror the left piece across the origin.
			tape2Shadow.scaleX = -1 * scale;
			tape2Shadow.scaleY = scale;
			tape2Shadow.parent = this;
			tape2Shadow.position = V (tape2Shadow.width * scale + x2, y * scale);

			var tape1 = new Sprite (tapeResource);
			tape1.parent = this;
			tape1.position = V (-tape1.width, y);

			var tape2 = new Sprite (tapeResource);
			// Mirrored the same way: tape1 spans minus width to 0 and tape2 spans 0 to plus width.
			tape2.scaleX = -1;
			tape2.parent = this;
			tape2.position = V (tape2.width, y);

			_caption = new LimitedWidthTextField (AppFont.FONT_70);
			_caption.color = FontColor.YELLOW;
			_caption.text = messages.greate;
			_caption.textField.hAlignment = HAlign.CENTER;
			_caption.textField.vAlignment = VAlign.CENTER;
			_caption.textField.shadowColor = FontColor.LEVEL_COMPLETE_CAPTION_SHADOW;
			_caption.textField.shadowOffset = V (0, -5);
			_caption.position = V (0, 5);
			_caption.width = 430;
			_caption.parent = this;
		}

	}
}
