/*
 * Builds a clip timeline from its descriptor item. The header gives the frame count and named
 * points; "i" lines add child instances in order, and "p" lines place one instance over a frame
 * range. Placements are gathered per frame in lists and then frozen into one array per frame
 * index. Dependencies are loaded before parsing.
 */
using System;
using System.Collections.Generic;
using ActionLib.Display;
using Microsoft.Xna.Framework;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// One child instance on one clip frame: which instance, its transform, and the child frame
    /// to show (-1 lets the child play on its own).
    /// </summary>
    internal struct ClipPlacement
    {
        public int instance;
        public Vector2 position;
        public Vector2 scale;
        public float rotation;
        public float alpha;
        public int frame;
    }

    /// <summary>
    /// A clip timeline from the bundle descriptor. Its child resources come from depends, read
    /// only at load time (after static initialisation), and are loaded before the clip.
    /// </summary>
    public class MovieClipResource : ResourceBase
    {
        /// <summary>
        /// A function, so the array is built at load time, after the static fields it refers to are
        /// set; each element must be an IResource or the cast throws.
        /// </summary>
        public Func<object[]> depends;
        public int totalFrames;
        public Dictionary<string, Vector2> points = new Dictionary<string, Vector2>();

        internal InstanceInfo[] instances;
        internal ClipPlacement[][] timeline;

        public MovieClipResource(string path) : base(path)
        {
        }

        protected override void loadContent()
        {
            if (depends != null)
            {
                foreach (var dependency in depends())
                {
                    ((IResource)dependency).load();
                }
            }

            var item = SpriteSheet.getItem(path);
            // Token 2 of the header line is the frame count; named points start at token 3.
            totalFrames = int.Parse(item[0][2]);
            points = SpriteSheet.parsePoints(item[0], 3);

            var instanceList = new List<InstanceInfo>();
            var frames = new List<ClipPlacement>[totalFrames];
            for (var f = 0; f < totalFrames; f++)
            {
                frames[f] = new List<ClipPlacement>();
            }
            foreach (var tokens in item)
            {
                // A placement's instance number is the position of its "i" line among the instance
                // lines.
                if (tokens[0] == "i")
                {
                    instanceList.Add(new InstanceInfo { name = tokens[1], resourceNum = int.Parse(tokens[2]) });
                }
                else if (tokens[0] == "p")
                {
                    // "3-7" covers frames 3 to 7; a single number such as "4" covers one frame,
                    // because its first and last parts are the same.
                    var range = tokens[1].Split('-');
                    // Missing trailing tokens default to scale 1, rotation 0, alpha 1 and frame
                    // -1.
                    var placement = new ClipPlacement
                    {
                        instance = int.Parse(tokens[2]),
                        position = SpriteSheet.parseVector(tokens[3]),
                        scale = tokens.Length > 4 ? SpriteSheet.parseVector(tokens[4]) : Vector2.One,
                        rotation = tokens.Length > 5 ? SpriteSheet.parseFloats(tokens[5])[0] : 0,
                        alpha = tokens.Length > 6 ? SpriteSheet.parseFloats(tokens[6])[0] : 1,
                        frame = tokens.Length > 7 ? int.Parse(tokens[7]) : -1
                    };
                    // A frame outside 0 to totalFrames - 1 throws IndexOutOfRangeException.
                    for (var f = int.Parse(range[0]); f <= int.Parse(range[range.Length - 1]); f++)
                    {
                        frames[f].Add(placement);
                    }
                }
            }
            instances = instanceList.ToArray();
            timeline = new ClipPlacement[totalFrames][];
            for (var f = 0; f < totalFrames; f++)
            {
                timeline[f] = frames[f].ToArray();
            }
        }
    }
}
