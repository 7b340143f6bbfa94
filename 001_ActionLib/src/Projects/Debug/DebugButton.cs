/*
 * A debug button drawn as a solid Sprite box with a centred caption on top. The size setter keeps
 * the box and the label in step, and pressing tints the box toward white.
 */
using System;
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Microsoft.Xna.Framework;

namespace ActionLib.Projects.Debug
{
    /// <summary>
    /// Plain button for debug tools: a coloured box with a centred caption.
    /// </summary>
    public class DebugButton : ButtonBase
    {
        private const float PADDING = 10;

        public static DisplayFont defaultFont;

        private readonly Sprite _background;
        /// <summary>
        /// Kept apart from the sprite's colour so the released state can restore it after the
        /// pressed tint.
        /// </summary>
        private Color _backgroundColor;

        public DebugButton(string caption, Action onClick)
        {
            _background = new Sprite();
            _background.parent = this;
            label = new TextField(this, defaultFont);
            label.hAlignment = HAlign.CENTER;
            label.vAlignment = VAlign.MIDDLE;
            label.text = caption;
            backgroundColor = Color.DarkSlateGray;
            clickAction = button => onClick();
            // Set last because it reads the label's measured text and updates both parts. A
            // caption 50 wide and 14 high gives 50 + 2·10 by 14 + 10, which is 70 by 24.
            size = new Vector2(label.textWidth + 2 * PADDING, label.textHeight + PADDING);
        }

        public TextField label { get; private set; }

        public Color backgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                _background.color = value;
            }
        }

        public override Vector2 size
        {
            get { return base.size; }
            set
            {
                base.size = value;
                _background.size = value;
                // The label is aligned centre and middle, so placing it at half the size centres
                // it in the box.
                label.position = value * 0.5f;
            }
        }

        protected override void setPressedState()
        {
            _background.color = Color.Lerp(backgroundColor, Color.White, 0.3f);
        }

        protected override void setReleasedState()
        {
            _background.color = backgroundColor;
        }
    }
}
