/*
 * Caches one sheet per bundle name, taken from the second segment of a resource path. The
 * constructor reads the descriptor into items keyed by path. acquire and release count users: the
 * first acquire creates the texture, and the last release disposes it and drops the sheet from the
 * cache, so a later use rereads the descriptor. The static parse helpers turn "x,y,..." tokens
 * into numbers, vectors and named points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ActionLib.Display;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// The texture and descriptor of one bundle folder ("ui/CommonBundle/x" lies in
    /// "bundles/CommonBundle.png|.txt"), shared by the sprites and clips of that folder. The
    /// texture is created on the first sprite load and disposed when the last sprite unloads.
    /// </summary>
    internal class SpriteSheet
    {
        /// <summary>
        /// Keyed by bundle name; the lock on this dictionary also guards each sheet's user count.
        /// </summary>
        private static readonly Dictionary<string, SpriteSheet> _sheets = new Dictionary<string, SpriteSheet>();

        private readonly string _name;
        private readonly string _texturePath;
        private readonly float _textureScale;
        /// <summary>
        /// Each item holds its "s" or "c" line and every following line up to the next item.
        /// </summary>
        private readonly Dictionary<string, List<string[]>> _items = new Dictionary<string, List<string[]>>();
        private Texture2D _texture;
        /// <summary>
        /// Number of acquire calls not yet matched by release.
        /// </summary>
        private int _users;

        private SpriteSheet(string name)
        {
            _name = name;
            // The @2x descriptor is chosen only when high-def textures are on and that file
            // exists; its pixels are doubled, hence scale 0.5.
            var descriptor = ResourceManager.getFullPath("bundles/" + name + "@2x.txt");
            _textureScale = 0.5f;
            if (!ResourceManager.useHighDefTextures || !File.Exists(descriptor))
            {
                descriptor = ResourceManager.getFullPath("bundles/" + name + ".txt");
                _textureScale = 1;
            }
            // The texture shares the descriptor's name, so a @2x descriptor pairs with the @2x
            // png.
            _texturePath = Path.ChangeExtension(descriptor, ".png");

            List<string[]> item = null;
            foreach (var line in File.ReadAllLines(descriptor))
            {
                var tokens = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Skips lines with fewer than two tokens and lines whose first token starts with
                // '#'.
                if (tokens.Length < 2 || tokens[0][0] == '#')
                {
                    continue;
                }
                if (tokens[0] == "s" || tokens[0] == "c")
                {
                    // A repeated path replaces the earlier item.
                    _items[tokens[1]] = item = new List<string[]>();
                }
                item.Add(tokens);
            }
        }

        internal float textureScale
        {
            get { return _textureScale; }
        }

        /// <summary>
        /// The descriptor lines of a sprite or clip: its "s"/"c" line, then its "i" and "p" lines.
        /// </summary>
        internal static List<string[]> getItem(string path)
        {
            return getSheet(path).findItem(path);
        }

        /// <summary>
        /// Loads the sheet texture if needed and counts the caller as a user until release.
        /// </summary>
        internal static SpriteSheet acquire(string path)
        {
            var sheet = getSheet(path);
            lock (_sheets)
            {
                sheet._users++;
            }
            // The texture is created only when none is held, which is on the first acquire or
            // after a release has disposed it.
            if (sheet._texture == null)
            {
                sheet._texture = Texture2D.FromFile(Stage.graphicsDevice, sheet._texturePath, DefaultColorProcessors.PremultiplyAlpha);
            }
            return sheet;
        }

        internal void release()
        {
            lock (_sheets)
            {
                // A count still above zero keeps the texture; reaching zero removes the sheet from
                // the cache before the texture is disposed.
                if (--_users > 0)
                {
                    return;
                }
                _sheets.Remove(_name);
            }
            if (_texture != null)
            {
                _texture.Dispose();
                _texture = null;
            }
        }

        internal SheetFrame createFrame(string rect)
        {
            var values = parseFloats(rect);
            // rect is "x,y,w,h" in texture pixels, e.g. "0,0,64,32"; values past the fourth are
            // ignored.
            return new SheetFrame
            {
                texture = _texture,
                textureBounds = new Rectangle((int)values[0], (int)values[1], (int)values[2], (int)values[3]),
                textureScale = _textureScale
            };
        }

        private List<string[]> findItem(string path)
        {
            List<string[]> item;
            if (!_items.TryGetValue(path, out item))
            {
                // An unknown path fails with an error that names the descriptor.
                throw new InvalidDataException("Not in bundles/" + _name + ".txt: " + path);
            }
            return item;
        }

        private static SpriteSheet getSheet(string path)
        {
            // "ui/CommonBundle/x" gives "CommonBundle"; a path with no '/' throws here.
            var name = path.Split('/')[1];
            lock (_sheets)
            {
                SpriteSheet sheet;
                if (!_sheets.TryGetValue(name, out sheet))
                {
                    _sheets[name] = sheet = new SpriteSheet(name);
                }
                return sheet;
            }
        }

        internal static float[] parseFloats(string value)
        {
            var parts = value.Split(',');
            var result = new float[parts.Length];
            for (var i = 0; i < parts.Length; i++)
            {
                // Invariant culture makes "1.5" parse the same on every locale.
                result[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            }
            return result;
        }

        internal static Vector2 parseVector(string value)
        {
            var values = parseFloats(value);
            return new Vector2(values[0], values[1]);
        }

        /// <summary>
        /// Reads the "name=x,y" tokens of a line into points, from the given token on.
        /// </summary>
        internal static Dictionary<string, Vector2> parsePoints(string[] tokens, int start)
        {
            var points = new Dictionary<string, Vector2>();
            for (var i = start; i < tokens.Length; i++)
            {
                var pair = tokens[i].Split('=');
                // Tokens without exactly one '=' are skipped; a repeated name keeps the last
                // value.
                if (pair.Length == 2)
                {
                    points[pair[0]] = parseVector(pair[1]);
                }
            }
            return points;
        }
    }
}
