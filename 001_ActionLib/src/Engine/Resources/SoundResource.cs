using ActionLib.Common.Logging;
using ActionLib.Common.Utils;
using Microsoft.Xna.Framework.Audio;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// A sound effect from "path.wav" with a pool of its playback instances. Without a sound
    /// device the sound stays empty instead of failing the bundle.
    /// </summary>
    public class SoundResource : ResourceBase
    {
        private static readonly Logger _logger = Logger.create<SoundResource>();

        private SoundEffect _effect;

        public float defaultVolume = 1;

        /// <summary>
        /// How many sounds of this resource may play at once; by default no limit of its own.
        /// </summary>
        public int maxInstances = int.MaxValue;

        /// <summary>
        /// Length in milliseconds, known once loaded.
        /// </summary>
        public double duration;

        public ObjectPool<SoundEffectInstance> instancesPool { get; private set; }

        public SoundResource(string path) : base(path)
        {
        }

        protected override void loadContent()
        {
            try
            {
                _effect = SoundEffect.FromFile(getFilePath(".wav"));
            }
            catch (NoAudioHardwareException e)
            {
                _logger.warnFormat("{0} not loaded: {1}", path, e.Message);
                return;
            }
            duration = _effect.Duration.TotalMilliseconds;
            instancesPool = new ObjectPool<SoundEffectInstance>(_effect.CreateInstance);
        }

        protected override void unloadContent()
        {
            if (_effect != null)
            {
                _effect.Dispose();
                _effect = null;
            }
            instancesPool = null;
        }
    }
}
