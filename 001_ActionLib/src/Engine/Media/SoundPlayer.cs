/*
 * Plays short sound effects for one named channel; the shared instance allows 16 live sounds. play
 * rejects a resource already started in the same stage tick. It fades older non-looped sounds
 * beyond the global and per-resource limits, then takes a pooled SoundWrapper, starts it and
 * appends it to _playingSounds. Sounds being faded out move to _fadingSounds, and a tween
 * completion callback stops them. While either list is non-empty, onUpdate runs every frame: it
 * advances each wrapper's play time, then recycles stopped wrappers. It unsubscribes once both
 * lists are empty. Volume and mute changes are pushed to the wrappers in _playingSounds.
 */
namespace ActionLib.Engine.Media
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using ActionLib.Common.Collections;
	using ActionLib.Common.Logging;
	using ActionLib.Common.Utils;
	using ActionLib.Display;
	using ActionLib.Engine.Resources;
	using ActionLib.Motion;
	using ActionLib.Motion.Properties;
	using ActionLib.Profiler;
	using Microsoft.Xna.Framework.Audio;
	
	public class SoundPlayer : IMuteable {
		
		private const int DEFAULT_MAX_SOUNDS = 16;
		private const int FADE_OUT_DURATION = 400;
		private const int FADE_IN_DURATION = 500;
		
		public static readonly SoundPlayer instance = new SoundPlayer("default", DEFAULT_MAX_SOUNDS);
		
		private static readonly Logger _logger = Logger.create<SoundPlayer>();
		
		private static AvgProfileUnit _profiler = ActionProfiler.createUnit<AvgProfileUnit>("sounds");
		
		public static readonly FloatProperty<SoundPlayer> VOLUME = new FloatProperty<SoundPlayer> ( 
			o => o.volume, 
			(o, v) => { o.volume = v; }
		);
		
		/// <summary>
		/// One shared delegate serves as the completion callback of every fade-out. It casts its
		/// argument to SoundWrapper and stops it; the next frame then recycles it.
		/// </summary>
		private static readonly Action<object> _stopSoundDelegate = o => {
			var wrapper = (SoundWrapper)o;
			wrapper.stop();
		};
		
		
		public event Action<IMuteable> muteChangeEvent;
		
		public float defaultVolume = 1;
		
		private readonly string _name;
		
		private readonly int _maxSounds;

		private readonly List<SoundWrapper> _playingSounds = new List<SoundWrapper> ();
		
		private readonly List<SoundWrapper> _fadingSounds = new List<SoundWrapper> ();
		
		private readonly Stopwatch _soundTimer = new Stopwatch();

		/// <summary>
		/// Created once in the constructor and used both to attach to and to detach from
		/// Stage.enterFrameEvent.
		/// </summary>
		private readonly Action _updateDelegate;

		private float _volume;
		
		private bool _muted;
		
		/// <summary>
		/// Tracks whether _updateDelegate is attached, so refreshTimerSubscription never attaches
		/// it twice.
		/// </summary>
		private bool _isUpdateSubscribed;
		

		public SoundPlayer(string name, int maxSounds = DEFAULT_MAX_SOUNDS) {
			this._name = name;
			this._maxSounds = maxSounds;
			
			this._updateDelegate = onUpdate;
			
			// Set on the field directly, since no sounds exist yet to receive the value.
			this._volume = this.defaultVolume;
		}

		public bool muted {
			get {
				return _muted;
			}
			set {
				if (_muted != value) {
					_muted = value;
					// Each wrapper recomputes its instance volume from the player's muted flag.
					foreach (var sound in _playingSounds) {
						sound.updateSoundVolume();
					}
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
					// This overwrites each playing sound's own volume, including a volume passed
					// explicitly to play.
					foreach (var sound in _playingSounds) {
						sound.volume = _volume;
					}
				}
			}
		}
		
		private void onUpdate() {
			collectStoppedSounds(_playingSounds);
			collectStoppedSounds(_fadingSounds);
			
			// Both lists are processed with the elapsed time of the same frame before the
			// stopwatch restarts.
			_soundTimer.Restart();
			refreshTimerSubscription();
			
			// The profiler records a sample only on frames that have live sounds.
			var playingSoundCount = _playingSounds.Count + _fadingSounds.Count;
			if (playingSoundCount > 0) {
				_profiler.addValue(playingSoundCount);
			}
		}
		
		/// <summary>
		/// Subscribes or unsubscribes so the frame handler runs only while sounds exist. The
		/// stopwatch restarts when it is subscribed and on every frame, so the timer measures time
		/// since the last frame.
		/// </summary>
		private void refreshTimerSubscription() {
			var needsSoundTimer = _playingSounds.Count > 0 || _fadingSounds.Count > 0;
			if (needsSoundTimer && !_isUpdateSubscribed) {
				Stage.enterFrameEvent += _updateDelegate;
				_soundTimer.Restart();
				_isUpdateSubscribed = true;
			}
			else if (!needsSoundTimer && _isUpdateSubscribed) {
				Stage.enterFrameEvent -= _updateDelegate;
				_soundTimer.Stop();
				_isUpdateSubscribed = false;
			}
		}
		
		private void collectStoppedSounds(List<SoundWrapper> sounds) {
			// MutableListIterator lets the loop remove the current wrapper while it iterates.
			var iterator = new MutableListIterator<SoundWrapper>(sounds);
			while (iterator.MoveNext()) {
				var wrapper = iterator.Current;
				
				// Every sound in the list receives the same elapsed time since the previous
				// frame; at 60 fps that is about 16.7 ms.
				var elapsedMilliseconds = _soundTimer.ElapsedTicks / (double)Stopwatch.Frequency * 1000;
				wrapper.addPlayingTime(elapsedMilliseconds);
				
				// A stopped wrapper is returned to the pool. A caller still holding it sees
				// isInitialized false until the pool hands it out again.
				if (wrapper.state == SoundState.Stopped) {
					debug("finished", wrapper.resource);
					iterator.remove(wrapper);
					SoundWrapper.recycleSound(wrapper);
				}
			}
		}

		/// <summary>
		/// A volume below zero, the -1 default, means the player's volume. A positive fadeDuration
		/// fades in from 0. A second call for the same resource within one stage tick returns null,
		/// so callers must accept null.
		/// </summary>
		public SoundWrapper play(SoundResource resource, float volume = -1, int fadeDuration = 0, bool loop = false) {
			if (sameSoundJustStarted(resource)) {
				debug("skipped", resource);
				return null;
			} else {
				removeOldSound(resource);
				return playSound(resource, volume, fadeDuration, loop);
			}
		}
		
		private bool sameSoundJustStarted(SoundResource resource) {
			var sound = getSound(resource);
			return sound != null && sound.isJustCreated;
		}
		
		/// <summary>
		/// Walks from newest to oldest, counting non-looped live sounds. Any sound beyond
		/// _maxSounds, or beyond the resource's limit, gets a 40 ms fade. The new sound is not yet
		/// in the list, so a place is kept for it under each limit.
		/// </summary>
		private void removeOldSound(SoundResource resource) {
			var totalPlayingCount = 0;
			var playingSameSoundCount = 0;
			for (var i = _playingSounds.Count - 1; i >= 0; --i) {
				var sound = _playingSounds[i];
				
				if (sound.state == SoundState.Stopped || sound.isLooped) {
					continue;
				}
				++totalPlayingCount;
				
				if (sound.resource == resource) {
					++playingSameSoundCount;
				}
				// Example with maxInstances 2 and three copies of this resource playing: the
				// newest copy counts 1 and keeps playing. The next two count 2 and 3 and fade,
				// leaving one copy plus the new one. Walking backwards keeps the indexes valid
				// when fadeOutAndStop removes the current entry.
				if (totalPlayingCount >= _maxSounds || playingSameSoundCount >= resource.maxInstances) {
					fadeOutAndStop(sound, 40);
					debug("canceled", sound.resource);
				}
			}
		}
		
		private SoundWrapper playSound(SoundResource resource, float volume, int fadeDuration, bool loop) {
			// Written as !(volume >= 0) so that NaN also falls back to the player volume.
			var soundVolume = !(volume >= 0) ? this._volume : volume;
			
			var result = SoundWrapper.getSound(this, resource);
			result.isLooped = loop;
			if (fadeDuration <= 0) {
				result.volume = soundVolume;
			} else {
				result.volume = 0;
				TweenUtil.tweenSelf(result, fadeDuration, SoundWrapper.VOLUME, soundVolume);
			}
			_playingSounds.Add(result);
			result.play();
			
			// Attaches the frame handler if this is the first live sound.
			refreshTimerSubscription();
			return result;
		}

		
		/// <summary>
		/// Only the wrapper found by getSound fades; other copies of the resource keep playing.
		/// Once moved to _fadingSounds, it no longer counts against the limits in removeOldSound or
		/// follows player volume changes.
		/// </summary>
		public void fadeOutAndStop(SoundResource resource, int duration = FADE_OUT_DURATION) {
			var sound = getSound(resource);
			if (sound == null) {
				return;
			}
			
			tweenSoundVolume(sound, duration, 0, _stopSoundDelegate);
			_playingSounds.Remove(sound);
			_fadingSounds.Add(sound);
		}
		
		public void fadeOutAndStop(SoundWrapper sound, int duration = FADE_OUT_DURATION) {
			// A wrapper already recycled is ignored.
			if (!sound.isInitialized)
				return;
			
			tweenSoundVolume(sound, duration, 0, _stopSoundDelegate);
			_playingSounds.Remove(sound);
			_fadingSounds.Add(sound);
		}

		/// <summary>
		/// Every playing sound moves to _fadingSounds. tweenSoundVolume skips wrappers that are
		/// already stopped, and the next frame recycles them.
		/// </summary>
		public void fadeOutAndStopAll(int duration = FADE_OUT_DURATION) {
			foreach (var sound in _playingSounds) {
				tweenSoundVolume(sound, duration, 0, _stopSoundDelegate);
			}
			
			_fadingSounds.AddRange(_playingSounds);
			_playingSounds.Clear();
		}
		
		/// <summary>
		/// Tweens the player volume, which the setter pushes to every playing sound at each step.
		/// Unlike fadeOutAndStopAll, this stops nothing.
		/// </summary>
		public void fadeOutVolume(int duration = FADE_OUT_DURATION) {
			TweenUtil.tweenSelf(this, duration, VOLUME, 0);
		}
		
		public void restoreVolume(int duration = FADE_IN_DURATION) {
			TweenUtil.tweenSelf(this, duration, VOLUME, this.defaultVolume);
		}
		
		
		private void tweenSoundVolume(SoundWrapper sound, int duration, float volume, Action<Object> onComplete = null) {
			if (sound == null || !sound.isInitialized) {
				return;
			}
			// A stopped wrapper gets no tween and no callback.
			if (sound.state == SoundState.Stopped) {
				return;
			}
			
			var tweener = TweenUtil.tweenSelf(sound, duration, SoundWrapper.VOLUME, volume);
			if (onComplete != null) {
				tweener.onComplete(onComplete);
			}
		}
		
		
		/// <summary>
		/// Only _playingSounds is visited, so sounds in _fadingSounds are neither paused nor
		/// resumed.
		/// </summary>
		public void pauseAll() {
			foreach (var sound in _playingSounds) {
				if (sound.state == SoundState.Playing) {
					sound.pause();
				}
			}
		}

		public void resumeAll() {
			foreach (var sound in _playingSounds) {
				if (sound.state == SoundState.Paused) {
					sound.resume();
				}
			}
		}
		
		/// <summary>
		/// Stopped wrappers stay in the list until the next frame, when collectStoppedSounds
		/// removes and recycles them.
		/// </summary>
		public void stop(SoundResource resource) {
			foreach (var sound in _playingSounds) {
				if (sound.resource != resource) {
					continue;
				}
				if (sound.state == SoundState.Stopped) {
					continue;
				}
				stopInternal(sound);
			}
		}
		
		private void stopInternal(SoundWrapper sound) {
			// Tweens are removed first so no running tween keeps changing the stopped sound's
			// volume.
			TweenUtil.removeSelfTweens(sound);
			sound.stop();
		}
		
		public void stopAll() {
			foreach (var sound in _playingSounds) {
				if (sound.state == SoundState.Stopped) {
					continue;
				}
				stopInternal(sound);
			}
		}
		
		/// <summary>
		/// Sounds are appended in play order, so this returns the oldest live copy of the resource.
		/// </summary>
		public SoundWrapper getSound(SoundResource soundResource) {
			foreach (var sound in _playingSounds) {
				if (sound.resource == soundResource && sound.state != SoundState.Stopped) {
					return sound;
				}
			}
			return null;
		}
		
		public bool hasSound(SoundResource soundResource) {
			return getSound(soundResource) != null;
		}
		
		
		private void debug(string message, SoundResource sound) {
			_logger.debugFormat("({0}|{1}) {2} {3}", _name, _playingSounds.Count, message, sound.path);
		}
	}
}
