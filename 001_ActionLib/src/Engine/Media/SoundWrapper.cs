/*
 * A pooled handle around one SoundEffectInstance borrowed from the resource's own instance pool.
 * getSound takes a wrapper from a static pool, binds it to a player and resource, and records the
 * creation tick. recycleSound removes its tweens, returns the instance, clears the references and
 * pools the wrapper. State changes only through this class's play, stop, pause and resume calls.
 * addPlayingTime ends a non-looped sound once its accumulated time reaches the resource duration.
 */
namespace ActionLib.Engine.Media
{
	using System;
	using ActionLib.Engine.Resources;
	using ActionLib.Motion;
	using ActionLib.Motion.Properties;
	using Microsoft.Xna.Framework.Audio;
	using ActionLib.Display;
	using ActionLib.Common.Utils;
	
	public class SoundWrapper {
		
		public static readonly FloatProperty<SoundWrapper> VOLUME = new FloatProperty<SoundWrapper>(
			 o => o.volume,
			(o, value) => { o.volume = value; }
		);
		
		
		private static readonly ObjectPool<SoundWrapper> _pool = new ObjectPool<SoundWrapper>(() => new SoundWrapper());
		
		
		/// <summary>
		/// Reads and writes the instance directly, so it needs an initialized wrapper.
		/// </summary>
		public bool isLooped { 
			get {
				return _instance.IsLooped;
			}
			set {
				_instance.IsLooped = value;
			}
		}

		
		private SoundResource _resource;
		
		private SoundPlayer _player;

		private SoundEffectInstance _instance;
		
		private SoundState _state;

		/// <summary>
		/// Compared with Stage.tick by isJustCreated, which SoundPlayer uses to skip repeats within
		/// one tick.
		/// </summary>
		private long _creationTick;

		
		private double _position;
		
		private float _volume;
		
		public float volume {
			get {
				return _volume;
			}
			set {
				this._volume = value;
				// Every write is applied to the instance at once, which needs a player and an
				// instance, so it works only while initialized.
				updateSoundVolume();
			}
		}
		
		
		internal SoundState state {
			get {
				return _state;
			}
		}
		
		public bool isJustCreated {
			get {
				return _creationTick == Stage.tick;
			}
		}
		
		public bool isInitialized {
			get {
				return this._player != null;
			}
		}

		public SoundResource resource {
			get {
				return _resource;
			}
		}
		
		public SoundWrapper() {}

		
		public static SoundWrapper getSound(SoundPlayer player, SoundResource resource) {
			// The check comes before the pool is touched, so a failed call takes no wrapper.
			if (!resource.isLoaded) {
				throw new Exception("Resource is not loaded: " + resource.path);
			}
			var result = _pool.getObject();
			result.initialize(player, resource);
			return result;
		}
		
		public static void recycleSound(SoundWrapper sound) {
			sound.dispose();
			_pool.putObject(sound);
		}

		private void initialize(SoundPlayer player, SoundResource resource) {
			this._player = player;
			this._resource = resource;
			this._instance = resource.instancesPool.getObject();
			this._position = 0;
			this._creationTick = Stage.tick;
			
			updateSoundVolume();
		}
		
		private void dispose() {
			TweenUtil.removeAllTweens(this);
			
			// The instance goes back to the resource's pool before the references are cleared, so
			// it is still reachable at that point.
			_resource.instancesPool.putObject(this._instance);
			_instance = null;
			_resource = null;
			_player = null;
		}
		
		internal void play() {
			this._instance.Play();
			this._state = SoundState.Playing;
		}

		internal void stop() {
			this._instance.Stop();
			this._state = SoundState.Stopped;
		}
		
		internal void pause() {
			this._instance.Pause();
			this._state = SoundState.Paused;
		}
		
		internal void resume() {
			this._instance.Resume();
			this._state = SoundState.Playing;
		}

		internal void addPlayingTime(double milliseconds) {
			if (state != SoundState.Playing) {
				return;
			}
			
			this._position += milliseconds;
			// Example with duration 1000: position 990 plus 16.7 gives 1006.7. A looped sound
			// wraps to 6.7, and any other sound stops. A duration of 0 or less never ends a sound
			// by time.
			if (this._position >= _resource.duration && this._resource.duration > 0) {
				if (this.isLooped) {
					this._position %= _resource.duration;
				} else {
					stop();
				}
			}
		}
		
		internal void updateSoundVolume() {
			// Example: volume 0.5 with resource default 0.8 gives 0.4. Muted always gives 0.
			this._instance.Volume = this._player.muted ? 0f : this._volume * resource.defaultVolume;
		}
		
		public void fadeOutAndStop() {
			// Does nothing once recycled, since dispose clears _player.
			if (_player != null) {
				_player.fadeOutAndStop(this);
			}
		}
	}
}
