/*
 * Wraps a MusicPlayer so that switching or stopping music fades the current track down instead of
 * cutting it. Both methods tween the player's volume toward MIN_VOLUME and stop the player only
 * when that tween completes. playWithFade then starts the new resources with their own fade-in.
 */
using ActionLib.Engine.Media;
using ActionLib.Engine.Resources;
using ActionLib.Motion;

namespace Melrelix.Services
{
    public class LMusic
    {
        private const float MIN_VOLUME = 0.02f;
        private const int FADE_OUT_DURATION = 400;
        private readonly MusicPlayer _player;

        public LMusic(MusicPlayer player)
        {
            _player = player;
        }

        public void playWithFade(MusicResource[] resources, bool loop = true, int fadeInDuration = 1000, int fadeOutDuration = 500)
        {
            TweenUtil.removeSelfTweens(this);

            if (_player.isPlaying)
            {
                // When something is already playing, the old track fades for fadeOutDuration ms,
                // and the new one starts only in the completion callback, so the two never
                // overlap.
                TweenUtil.tweenSelf(_player, fadeOutDuration, MusicPlayer.VOLUME, MIN_VOLUME)
                    .onComplete(() =>
                    {
                        _player.stop();
                        _player.play(resources, loop, fadeInDuration);
                    });
            }
            else
            {
                _player.play(resources, loop, fadeInDuration);
            }
        }

        public void stopWithFade(int duration = FADE_OUT_DURATION)
        {
            if (_player.isPlaying)
            {
                TweenUtil.removeSelfTweens(_player);
                TweenUtil.tweenSelf(_player, duration, MusicPlayer.VOLUME, MIN_VOLUME)
                    .onComplete(_player.stop);
            }
        }
    }
}
