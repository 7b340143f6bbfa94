/*
 * Checks that muting keeps sounds playing at zero volume and that unmuting restores the player's
 * current volume. It also checks that a muted MusicPlayer plays with MediaPlayer muted while
 * MediaPlayer.Volume stays at 1. Both resources load from the shipped content folder set through
 * ContentTests.useShippedContent.
 */
using ActionLib.Engine.Media;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Melrelix.Tests.Resources
{
    public class MediaTests
    {
        [Fact]
        public void mutedPlayersKeepPlayingSoundsSilent()
        {
            ContentTests.useShippedContent();
            var sound = new SoundResource("sounds/silent");
            var music = new MusicResource("music/silent");
            sound.load();
            music.load();

            GameThread.invoke(() =>
            {
                var player = new SoundPlayer("test");
                // The pool hands the instance back to the next sound played.
                var instance = sound.instancesPool.getObject();
                sound.instancesPool.putObject(instance);
                player.play(sound, 0.8f, 0, true);
                // play takes the same instance that was just returned to the pool, so its Volume
                // follows the player. It reads 0.8, then 0 while muted even after volume changes
                // to 0.5, then 0.5 once unmuted.
                Assert.Equal(0.8f, instance.Volume, 3);
                player.muted = true;
                Assert.Equal(0f, instance.Volume);
                player.volume = 0.5f;
                Assert.Equal(0f, instance.Volume);
                player.muted = false;
                Assert.Equal(0.5f, instance.Volume, 3);
                player.stopAll();

                var musicPlayer = new MusicPlayer();
                musicPlayer.muted = true;
                musicPlayer.play(music);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                // Stopped long before the one-second song ends: MonoGame's stream thread locks
                // against a stop made while it starts the song over.
                MediaPlayer.Stop();
            });
            GameThread.waitFrames(70);
            GameThread.invoke(() =>
            {
                Assert.True(MediaPlayer.IsMuted);
                Assert.Equal(1f, MediaPlayer.Volume, 3);
            });
        }
    }
}
