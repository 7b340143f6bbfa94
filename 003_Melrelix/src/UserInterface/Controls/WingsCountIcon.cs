/*
 * Shows a number, or a caption and a number, followed by a wing sprite, all in one inner container
 * that is scaled and tappable. The constructor builds the wing, a label centred on the wing's
 * middle line and a transparent hit button, then runs layout. Setting count or hAlignment runs
 * layout again. layout rewrites the text, puts the wing after it, sizes the hit area, shifts the
 * inner container so that the chosen edge lands on the control's origin, and reports the scaled
 * size.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls
{
    /// <summary>
    /// A wings count: "caption count" and a wing, scaled as a whole. Its top edge is at position;
    /// hAlignment puts its left edge, middle or right edge there. A tap raises clickAction.
    /// </summary>
    internal class WingsCountIcon : AppControl
    {
        private const float WING_GAP = 10;

        public event Action clickAction;

        private readonly string _caption;
        private readonly DisplayContainer _content = new DisplayContainer();
        private readonly TextLabel _label;
        private readonly Sprite _wing;
        private readonly SpriteButton _hitButton;
        private HAlign _hAlignment = HAlign.LEFT;
        private int _count;

        /// <summary>
        /// Without a font this uses FONT_70, with the common wing sprite and yellow text.
        /// </summary>
        public WingsCountIcon(float scale, AppFont font = null, string caption = null)
            : this(scale, font ?? AppFont.FONT_70, caption, CommonBundle.wing, FontColor.YELLOW)
        {
        }

        protected WingsCountIcon(float scale, AppFont font, string caption, SpriteResource wingRes, Color color)
        {
            _caption = caption;
            _content.scaleXY = scale;
            _content.parent = this;

            _wing = new Sprite(wingRes) { parent = _content };
            _label = new TextLabel(_content, font)
            {
                color = color,
                shadowColor = FontColor.BLUE_SHADOW,
                shadowOffset = V(0, 3),
                vAlignment = VAlign.MIDDLE,
                y = _wing.height * 0.5f
            };

            // Transparent, so the whole icon takes the tap; the sound plays only when someone
            // listens.
            _hitButton = new SpriteButton(_content, CommonBundle.pixel) { alpha = 0 };
            _hitButton.pressEvent += button => { if (clickAction != null) SoundHelper.playUi(SoundRes.button_interface); };
            // clickAction is raised on release; the press only plays the sound.
            _hitButton.releaseEvent += button => EventUtil.dispatch(clickAction);

            layout();
        }

        public int count
        {
            get { return _count; }
            set
            {
                _count = value;
                layout();
            }
        }

        public HAlign hAlignment
        {
            get { return _hAlignment; }
            set
            {
                _hAlignment = value;
                layout();
            }
        }

        private void layout()
        {
            // A null or empty caption leaves only the number.
            _label.text = string.IsNullOrEmpty(_caption) ? _count.ToString() : _caption + " " + _count;
            _wing.x = _label.textWidth + WING_GAP;

            var width = _wing.x + _wing.width;
            var height = Math.Max(_wing.height, _label.textHeight);
            _hitButton.size = V(width, height);
            // When the text is taller than the wing, this starts the hit area above zero, so that
            // it stays centred on the wing's middle line.
            _hitButton.y = (_wing.height - height) * 0.5f;

            var shift = _hAlignment == HAlign.RIGHT ? width : _hAlignment == HAlign.CENTER ? width * 0.5f : 0;
            // The shift is in unscaled units, so it is scaled here: with a text width of 60, a
            // wing width of 40 and CENTER, width is 110 and shift is 55, so at scale 0.5 x is
            // -27.5 and size.X is 55.
            _content.x = -shift * _content.scaleXY;
            size = V(width, height) * _content.scaleXY;
        }
    }
}
