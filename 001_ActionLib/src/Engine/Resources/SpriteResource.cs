/*
 * Loads one sprite from its bundle sheet. It reads the item's descriptor lines first, then
 * acquires the shared sheet, which also loads the texture, and only then builds frames, because
 * each frame keeps the texture held at that moment. On unload it gives its use of the sheet back.
 */
using System.Collections.Generic;
using ActionLib.Display;
using Microsoft.Xna.Framework;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// Sprite frames from the bundle sheet, with the logical size of frame 0, the registration
    /// point (anchor) and named points, all in app units.
    /// </summary>
    public class SpriteResource : ResourceBase
    {
        private SpriteSheet _sheet;

        public SheetFrame[] frames;
        public int width;
        public int height;
        public Vector2 anchor;
        public Dictionary<string, Vector2> points = new Dictionary<string, Vector2>();

        public SpriteResource(string path) : base(path)
        {
        }

        protected override void loadContent()
        {
            var tokens = SpriteSheet.getItem(path)[0];
            _sheet = SpriteSheet.acquire(path);

            var rects = new List<SheetFrame>();
            for (var i = 2; i < tokens.Length && !tokens[i].Contains("="); i++)
            {
                rects.Add(_sheet.createFrame(tokens[i]));
            }
            frames = rects.ToArray();
            // Sheet pixels become app units; a 200 px wide frame on a @2x sheet (scale 0.5) gives
            // width 100.
            width = (int)(frames[0].textureBounds.Width * _sheet.textureScale);
            height = (int)(frames[0].textureBounds.Height * _sheet.textureScale);

            // Points start right after the last rectangle token.
            points = SpriteSheet.parsePoints(tokens, 2 + frames.Length);
            // With no "anchor" point, TryGetValue leaves anchor as the zero vector.
            points.TryGetValue("anchor", out anchor);
            points.Remove("anchor");
        }

        protected override void unloadContent()
        {
            frames = null;
            _sheet.release();
            _sheet = null;
        }
    }
}
