using System.Collections.Generic;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;

namespace ActionLib.Display
{
    /// <summary>
    /// One line of text; its size is only the box it aligns in.
    /// </summary>
    public class TextLabel : TextBase
    {
        /// <summary>
        /// Fonts named by family ("fonts/family.ttf"), loaded once on first use.
        /// </summary>
        private static readonly Dictionary<string, FontResource> _namedFonts = new Dictionary<string, FontResource>();

        public TextLabel(DisplayFont font) : base(font)
        {
        }

        public TextLabel(DisplayContainer parent, DisplayFont font) : base(font)
        {
            this.parent = parent;
        }

        /// <summary>
        /// The font family at the given size in app units.
        /// </summary>
        public TextLabel(string fontName, int size) : base(new DisplayFont { resource = getNamedFont(fontName), scale = size / FontResource.BASE_SIZE })
        {
        }

        public Color textColor
        {
            get { return color; }
            set { color = value; }
        }

        private static FontResource getNamedFont(string fontName)
        {
            lock (_namedFonts)
            {
                FontResource font;
                if (!_namedFonts.TryGetValue(fontName, out font))
                {
                    _namedFonts[fontName] = font = new FontResource("fonts/" + fontName);
                    font.load();
                }
                return font;
            }
        }
    }
}
