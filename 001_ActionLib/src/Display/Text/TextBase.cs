using System;
using System.Collections.Generic;
using ActionLib.Engine.Resources;
using FontStashSharp;
using Microsoft.Xna.Framework;

namespace ActionLib.Display
{
    /// <summary>
    /// Text drawn with a DisplayFont and aligned inside the box 0..size (size defaults to zero,
    /// so alignment is then about the position itself). The layout is measured when first
    /// needed after a change, so no font or device is needed until then.
    /// </summary>
    public abstract class TextBase : DisplayObject
    {
        private readonly DisplayFont _font;
        private readonly List<string> _lines = new List<string>();
        private readonly List<float> _lineWidths = new List<float>();
        private string _text = string.Empty;
        private float _fontScale = 1;
        private float _lineHeight;
        private float _textWidth;
        private bool _layoutValid;

        public HAlign hAlignment;
        public VAlign vAlignment;

        /// <summary>
        /// Drop shadow drawn under the text; none while the colour is transparent.
        /// </summary>
        public Color shadowColor = Color.Transparent;
        public Vector2 shadowOffset;

        protected TextBase(DisplayFont font)
        {
            _font = font;
        }

        public string text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                _layoutValid = false;
            }
        }

        /// <summary>
        /// Multiplies the font's own scale.
        /// </summary>
        public float fontScale
        {
            get { return _fontScale; }
            set
            {
                _fontScale = value;
                _layoutValid = false;
            }
        }

        /// <summary>
        /// Width of the widest line in local units (the font scales included, the object's scale
        /// not).
        /// </summary>
        public float textWidth
        {
            get
            {
                validateLayout();
                return _textWidth;
            }
        }

        public float textHeight
        {
            get
            {
                validateLayout();
                return _lines.Count * _lineHeight;
            }
        }

        public override Rectangle internalBounds
        {
            get { return new Rectangle((int)alignX(textWidth), (int)alignY(), (int)Math.Ceiling(textWidth), (int)Math.Ceiling(textHeight)); }
        }

        /// <summary>
        /// Lines longer than this wrap at spaces; 0 keeps every line whole.
        /// </summary>
        protected virtual float wrapWidth
        {
            get { return 0; }
        }

        protected void invalidateLayout()
        {
            _layoutValid = false;
        }

        public override void draw()
        {
            validateLayout();
            var color = compositeColor;
            if (_lines.Count == 0 || color.A == 0)
            {
                return;
            }
            if (shadowColor.A > 0)
            {
                drawLines(shadowOffset, new Color(shadowColor.R, shadowColor.G, shadowColor.B, shadowColor.A * color.A / 255));
            }
            drawLines(Vector2.Zero, color);
        }

        private void drawLines(Vector2 offset, Color color)
        {
            var renderer = TextRenderer.instance;
            renderer.transform = globalMatrix;
            renderer.color = color;
            var font = getFont();
            var y = alignY() + offset.Y;
            for (var i = 0; i < _lines.Count; i++)
            {
                font.DrawText(renderer, _lines[i], new Vector2(alignX(_lineWidths[i]) + offset.X, y), Color.White);
                y += _lineHeight;
            }
        }

        private float alignX(float width)
        {
            switch (hAlignment)
            {
                case HAlign.CENTER: return (size.X - width) * 0.5f;
                case HAlign.RIGHT: return size.X - width;
                default: return 0;
            }
        }

        private float alignY()
        {
            switch (vAlignment)
            {
                case VAlign.MIDDLE: return (size.Y - textHeight) * 0.5f;
                case VAlign.BOTTOM: return size.Y - textHeight;
                default: return 0;
            }
        }

        private DynamicSpriteFont getFont()
        {
            return _font.resource.fontSystem.GetFont(FontResource.BASE_SIZE * _font.scale * _fontScale);
        }

        /// <summary>
        /// Splits the text into lines at line breaks, and at spaces where a line would pass
        /// wrapWidth.
        /// </summary>
        private void validateLayout()
        {
            if (_layoutValid)
            {
                return;
            }
            _lines.Clear();
            _lineWidths.Clear();
            _textWidth = 0;
            var font = getFont();
            _lineHeight = font.LineHeight;
            if (_text.Length > 0)
            {
                var maxWidth = wrapWidth;
                foreach (var paragraph in _text.Split('\n'))
                {
                    var line = string.Empty;
                    foreach (var word in paragraph.Split(' '))
                    {
                        var candidate = line.Length == 0 ? word : line + " " + word;
                        if (maxWidth > 0 && line.Length > 0 && font.MeasureString(candidate).X > maxWidth)
                        {
                            addLine(font, line);
                            candidate = word;
                        }
                        line = candidate;
                    }
                    addLine(font, line);
                }
            }
            _layoutValid = true;
        }

        private void addLine(DynamicSpriteFont font, string line)
        {
            var width = font.MeasureString(line).X;
            _lines.Add(line);
            _lineWidths.Add(width);
            _textWidth = Math.Max(_textWidth, width);
        }
    }
}
