/*
 * Loads the song from a relative file URI named by path; a missing sound device is logged as a
 * warning and leaves song null, while any other failure propagates. Unloading disposes and clears
 * the song, so loading again makes a new one.
 */
using System;
using ActionLib.Common.Logging;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// A song from "path.ogg" (Ogg Vorbis). Without a sound device the song stays null.
    /// </summary>
    public class MusicResource : ResourceBase
    {
        private static readonly Logger _logger = Logger.create<MusicResource>();

        public Song song { get; private set; }

        public MusicResource(string path) : base(path)
        {
        }

        protected override void loadContent()
        {
            try
            {
                song = Song.FromUri(path, new Uri(getFilePath(".ogg"), UriKind.Relative));
            }
            catch (NoAudioHardwareException e)
            {
                _logger.warnFormat("{0} not loaded: {1}", path, e.Message);
            }
        }

        protected override void unloadContent()
        {
            if (song != null)
            {
                song.Dispose();
                song = null;
            }
        }
    }
}
