/*
 * Groups the game's sound players and applies commands across them. The three players owned here
 * form the location set, which pause, resume and stop act on. Fades and muting also include the
 * shared SoundPlayer.instance.
 */
using ActionLib.Engine.Media;
using ActionLib.Engine.Resources;

namespace Melrelix.UserInterface
{
    public class AppSounds
    {
        private const int FADE_OUT_DURATION = 400;
        
        //---------------------------------
        // SOUND PLAYERS
        //---------------------------------

        public readonly SoundPlayer shortEffects = new SoundPlayer("short", 6);
        public readonly SoundPlayer longEffects = new SoundPlayer("long", 5);
        public readonly SoundPlayer persistentEffects = new SoundPlayer("persistent", 5);

        private readonly SoundPlayer[] _locPlayers;
        private readonly SoundPlayer[] _allPlayers;

        private bool _muted;

        public AppSounds()
        {
            // The two arrays decide which commands reach the shared SoundPlayer.instance, which is
            // only in _allPlayers.
            _locPlayers = new[] {shortEffects, longEffects, persistentEffects};
            _allPlayers = new[] {shortEffects, longEffects, persistentEffects, SoundPlayer.instance};
        }

        public bool muted
        {
            get { return _muted; }
            set
            {
                // Players are updated only when the flag actually changes, so setting the same
                // value twice does nothing.
                if (_muted != value)
                {
                    _muted = value;
                    updateMutedState();
                }
            }
        }

        public void fadeOutAndStopAll()
        {
            foreach (var player in _allPlayers)
            {
                // Every player fades with the fixed 400 ms FADE_OUT_DURATION; the per-resource
                // version below lets the caller pass another duration.
                player.fadeOutAndStopAll(FADE_OUT_DURATION);
            }
        }

        public void fadeOutAndStop(SoundResource resource, int duration = FADE_OUT_DURATION)
        {
            foreach (var player in _allPlayers)
            {
                // The request for this resource goes to every player in _allPlayers, including the
                // shared one.
                player.fadeOutAndStop(resource, duration);
            }
        }

        public void pauseLocSounds()
        {
            foreach (var player in _locPlayers)
            {
                player.pauseAll();
            }
        }

        public void resumeLocSounds()
        {
            foreach (var player in _locPlayers)
            {
                player.resumeAll();
            }
        }

        public void stopLocSounds()
        {
            foreach (var player in _locPlayers)
            {
                player.stopAll();
            }
        }

        private void updateMutedState()
        {
            foreach (var player in _allPlayers)
            {
                player.muted = _muted;
            }
        }
    }
}
