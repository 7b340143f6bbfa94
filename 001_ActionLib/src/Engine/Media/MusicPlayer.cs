/*
 * Plays background music through the XNA MediaPlayer, which is static, so this class mirrors its
 * own volume and mute into that shared player. play builds a playlist from the resources and
 * starts it at MIN_VOLUME. It then tweens VOLUME up to defaultVolume. The last list is kept, so
 * when the app reactivates, a restart with a one-second fade-in is queued through Stage.addEvent.
 * Deactivation stops playback but keeps the list; only stop clears it.
 */
namespace ActionLib.Engine.Media
{
	using System;
	using ActionLib.Common.Logging;
	using ActionLib.Common.Utils;
	using ActionLib.Display;
	using ActionLib.Engine.Resources;
	using ActionLib.Motion;
	using ActionLib.Motion.Easing;
	using ActionLib.Motion.Properties;
	using ActionLib.Platforms;
	using Microsoft.Xna.Framework.Media;
	
	public class MusicPlayer : IMuteable {
		
		private const int FADE_OUT_DURATION = 400;
		private const int FADE_IN_DURATION = 500;
		/// <summary>
		/// fadeVolume tweens down to this value instead of zero, and play starts from it.
		/// </summary>
		private const float MIN_VOLUME = 0.001f;
		
		public static readonly FloatProperty<MusicPlayer> VOLUME = new FloatProperty<MusicPlayer>( 
			o => o.volume, 
			(o, v) => { o.volume = v; }
		);
		
		
		private static readonly Logger _logger = Logger.create<MusicPlayer>();
		
		public event Action<IMuteable> muteChangeEvent;
		
		public bool isPlaying { get; private set; }
		
		public float defaultVolume = 1;
		
		private float _volume;
		private bool _muted;
		
		private MusicResource[] _currentMusicList;
		
		public MusicPlayer() {
			// Assigning through the property also writes MediaPlayer.Volume. _volume starts at 0,
			// so the change check passes for the default of 1.
			this.volume = this.defaultVolume;
			
			MediaPlayer.IsRepeating = true;
			MediaPlayer.IsShuffled = true;
			
			AppPlatform.appActivateEvent += onAppActivated;
			AppPlatform.appDeactivateEvent += onAppDeactivated;
		}
		
		
		public bool muted {
			get {
				return _muted;
			}
			set {
				// Only a real change writes MediaPlayer.IsMuted and raises muteChangeEvent, so
				// setting the same value twice dispatches once.
				if (_muted != value) {
					_muted = value;
					MediaPlayer.IsMuted = _muted;
					EventUtil.dispatch(muteChangeEvent, this);
				}
			}
		}
		
		public float volume {
			get {
				return _volume;
			}
			set {
				if (_volume != value) {
					_volume = value;
					MediaPlayer.Volume = _volume;
				}
			}
		}
		
		public MusicResource[] currentMusicList {
			get {
				return this._currentMusicList;
			}
		}
		
		private void onAppActivated() {
			// The restart runs later from the stage's event queue rather than inside the
			// activation callback. It does nothing if stop cleared the list or the list is empty.
			Stage.addEvent(() => {
				if (_currentMusicList != null && _currentMusicList.Length > 0) {
					play(_currentMusicList, true, 1000);
				}
			});
		}
		
		private void onAppDeactivated() {
			stopPlaying();
		}
		
		
		public void playOnce(MusicResource music) {
			play(new MusicResource[] { music }, false, 1000);
		}
		
		public void play(MusicResource music) {
			play(new MusicResource[] { music }, true, 1000);
		}
		
		public void play(MusicResource[] resources, bool loop = true, int restoreDuration = 1000) {
			_logger.debugFormat("play{0}: {1}", !this.muted ? String.Empty : "(muted)", String.Join(",", resources));
			// Any running playlist is stopped first. The isPlaying guard keeps stopPlaying from
			// running twice.
			if (isPlaying) {
				stopPlaying();
			}
			
			this._currentMusicList = resources;
			isPlaying = true;
			
			var playlist = SongCollection.Empty.Clone();
			foreach (var resource in resources) {
				playlist.Add(resource.song);
			}
			
			// The volume drops before Play so the final tween fades in from near silence. With the
			// defaults, it rises linearly to defaultVolume 1 over 1000 ms.
			this.volume = MIN_VOLUME;
			
			// IsRepeating is global, so playOnce (loop false) also switches off repeating for the
			// playlists that follow, until a later play sets it again.
			MediaPlayer.IsRepeating = loop;
			MediaPlayer.Play(playlist, 0);
			
			TweenUtil.tweenSelf(this, restoreDuration, VOLUME, this.defaultVolume, Linear.easeNone);
		}

		public void tweenVolume(float volume, int duration = FADE_OUT_DURATION) {
			TweenUtil.tweenSelf(this, duration, VOLUME, volume);
		}
		
		public void fadeVolume(int duration = FADE_OUT_DURATION) {
			TweenUtil.tweenSelf(this, duration, VOLUME, MIN_VOLUME);
		}
		
		public void restoreVolume(int duration = FADE_IN_DURATION) {
			TweenUtil.tweenSelf(this, duration, VOLUME, this.defaultVolume);
		}
		
		public void stop() {
			_logger.debug("stop");
			
			if (isPlaying) {
				stopPlaying();
			}
			
			this._currentMusicList = null;
		}
		
		private void stopPlaying() {
			isPlaying = false;
			MediaPlayer.Stop();
		}
	}
}
