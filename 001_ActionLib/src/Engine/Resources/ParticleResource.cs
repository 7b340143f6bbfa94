using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// A particle emitter definition from "particles/name.txt" and the sprite its particles draw.
    /// Each line is a key followed by its numbers (see ParticlesEmitter for the keys).
    /// </summary>
    public class ParticleResource : ResourceBase
    {
        public readonly SpriteResource texture;

        private Dictionary<string, float[]> _values;

        public ParticleResource(string path, SpriteResource texture) : base(path)
        {
            this.texture = texture;
        }

        /// <summary>
        /// The number at the index of the key's line; 0 when the file does not give it.
        /// </summary>
        internal float getValue(string key, int index = 0)
        {
            float[] values;
            return _values.TryGetValue(key, out values) && index < values.Length ? values[index] : 0;
        }

        protected override void loadContent()
        {
            texture.load();
            _values = new Dictionary<string, float[]>();
            foreach (var line in File.ReadAllLines(getFilePath(".txt")))
            {
                var tokens = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length < 2)
                {
                    continue;
                }
                var values = new float[tokens.Length - 1];
                for (var i = 1; i < tokens.Length; i++)
                {
                    values[i - 1] = float.Parse(tokens[i], CultureInfo.InvariantCulture);
                }
                _values[tokens[0]] = values;
            }
        }
    }
}
