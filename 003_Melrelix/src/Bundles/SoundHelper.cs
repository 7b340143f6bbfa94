using ActionLib.Engine.Media;
using ActionLib.Engine.Resources;
using Melrelix.UserInterface;

namespace Melrelix.Bundles
{
    /// <summary>
    /// Plays a sound on the player that fits it: short and long level sounds on the location
    /// players, which pause with the level; interface sounds on the shared player, which does not.
    /// </summary>
    public static class SoundHelper
    {
        private static AppSounds sounds { get { return Application.instance.sounds; } }

        /// <summary>
        /// A volume of -1 plays the sound at its default volume.
        /// </summary>
        public static void playShort(SoundResource resource, bool loop = false, float volume = -1f)
        {
            sounds.shortEffects.play(resource, volume, 0, loop);
        }

        public static void playLong(SoundResource resource, bool loop)
        {
            sounds.longEffects.play(resource, -1, 0, loop);
        }

        public static void playUi(SoundResource resource, bool loop = false)
        {
            SoundPlayer.instance.play(resource, -1, 0, loop);
        }

        /// <summary>
        /// Fades the sound out on every player.
        /// </summary>
        public static void fadeOutAndStop(SoundResource resource, int duration)
        {
            sounds.fadeOutAndStop(resource, duration);
        }
    }
}
