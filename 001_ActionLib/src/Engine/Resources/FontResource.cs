using System.IO;
using FontStashSharp;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// A TrueType font from "path.ttf", rasterised on demand at any size. Loading needs no
    /// graphics device; glyph textures are made when text is first drawn.
    /// </summary>
    public class FontResource : ResourceBase
    {
        /// <summary>
        /// The font size drawn at DisplayFont.scale 1: the base size 50 over the 0.66 that font
        /// scales are multiplied by, so a scale of 30 / 50 * 0.66 draws 30 units high.
        /// </summary>
        public const float BASE_SIZE = 50 / 0.66f;

        internal FontSystem fontSystem;

        public FontResource(string path) : base(path)
        {
        }

        protected override void loadContent()
        {
            fontSystem = new FontSystem();
            fontSystem.AddFont(File.ReadAllBytes(getFilePath(".ttf")));
        }

        protected override void unloadContent()
        {
            fontSystem.Dispose();
            fontSystem = null;
        }
    }
}
