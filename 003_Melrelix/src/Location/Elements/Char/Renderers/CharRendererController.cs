/*
 * Plays a character's animations with their matching sounds. Each play variant puts the shared
 * sprite or movie-clip renderer for the chosen CharAnims onto charEntity, fades the previous sound
 * and starts the new autoplay one. It then records how the clip ends: through the renderer's
 * play-complete callback, or through a DelayActivity polled in onUpdate. onCompleted clears the
 * timer and fires the stored callback. It then loops back to mainAnim, except after
 * playToEndAndStop or disposal. The parent must be a CharState, since charEntity is reached
 * through it.
 */
using ActionLib.Display.Utils;
using ActionLib.Display;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Data;
using Melrelix.Bundles;
using ActionLib.Engine.Core;
using Melrelix.Abstracts;
using ActionLib.Engine.Resources;
using ActionLib.Engine.Renderers;
using System;
using ActionLib.Common.Utils;

namespace Melrelix.Location.Elements.Char.Renderers
{
	public class CharRendererController : LocController
	{
		private const int ANIM_SOUND_FADE_TIME = 200;

		/// <summary>
		/// Non-null only while a timed end from playTime or playTimes is pending.
		/// </summary>
		private DelayActivity _delay;
		private CharAnims _mainAnim;
		private SoundResource _currentAnimSound;
		private CharAnims _currentAnim;
		private Action _playCompleteAction;

		/// <summary>
		/// One renderer of each kind is kept and reused. changeResource picks one by resource type.
		/// </summary>
		private SpriteRenderer _spriteRenderer = new SpriteRenderer();
		private MovieClipRenderer _movieClipRenderer = new MovieClipRenderer();

		private bool _resumeMainAnimation = true;

		public CharRendererController (CharAnims anim)
		{
			_mainAnim = anim;
			_delay = null;

			isUpdatable = true;
		}

		public CharAnims mainAnim { 
			get { return _mainAnim; }
			set { _mainAnim = value; }
		}

		public CharAnims currentAnim { get { return _currentAnim; } }

		public CharEntity charEntity { get { return ((CharState)parent).charEntity; } }

		#region override
		protected override void onDispose()
		{
			base.onDispose();

			// Clears the callback and fades the sound so nothing plays or fires after disposal.
			_playCompleteAction = null;
			_resumeMainAnimation = true;

			if(_currentAnimSound != null)
			{
				SoundHelper.fadeOutAndStop(_currentAnimSound, ANIM_SOUND_FADE_TIME);
				_currentAnimSound = null;
			}
		}

		protected override void onUpdate ()
		{
			if(_delay == null) { return; }

			// A finished delay ends the clip just as a real play-complete would.
			if(_delay.complete)
			{
				onCompleted(null);
			}
		}
		#endregion

		public void play (CharAnims anim)
		{
			changeResource(anim);

			checkAnimSound(anim);

			_playCompleteAction = null;
			// A plain play drops any pending callback or timed end from an earlier call.
			_delay = null;
			_resumeMainAnimation = true;
			AnimationUtil.play(charEntity.renderer);
		}

		public void stop ()
		{
			AnimationUtil.stop(charEntity.renderer);

			_playCompleteAction = null;
			_delay = null;
			_resumeMainAnimation = true;

			if(_currentAnimSound != null)
			{
				SoundHelper.fadeOutAndStop(_currentAnimSound, ANIM_SOUND_FADE_TIME);
				_currentAnimSound = null;
			}
		}

		public void playToEnd (CharAnims anim, Action playCompleteAction = null)
		{
			changeResource(anim);

			checkAnimSound(anim);

			_playCompleteAction = playCompleteAction;
			// No timer here: the end comes from the renderer's own play-complete callback.
			_delay = null;

			_resumeMainAnimation = true;
			AnimationUtil.playToEnd(charEntity.renderer);
		}

		public void playToEndAndStop (CharAnims anim, Action playCompleteAction = null)
		{
			changeResource(anim);

			checkAnimSound(anim);

			_playCompleteAction = playCompleteAction;
			_delay = null;

			// False, so finishing leaves the clip on its end instead of returning to mainAnim.
			_resumeMainAnimation = false;
			AnimationUtil.playToEnd(charEntity.renderer);
		}

		public void playTime (CharAnims anim, int time, Action playCompleteAction = null)
		{
			changeResource(anim);

			checkAnimSound(anim);

			_playCompleteAction = playCompleteAction;

			_resumeMainAnimation = true;
			AnimationUtil.play(charEntity.renderer);
			// The delay is set last, after playback starts, so onUpdate ends the clip once it
			// completes.
			_delay = new DelayActivity(time);
		}

		public void playTimes (CharAnims anim, int times, Action playCompleteAction = null)
		{
			changeResource(anim);

			checkAnimSound(anim);

			_playCompleteAction = playCompleteAction;

			_resumeMainAnimation = true;
			AnimationUtil.play(charEntity.renderer);
			// Duration is totalFrames × 2 × times frames converted to time. For example, a
			// 12-frame clip with times 3 waits 72 frames.
			_delay = new DelayActivity((long)Stage.framesToTime(charEntity.renderer.totalFrames * 2 * times));
		}


		/*
		 * private //
		 */
		private void checkAnimSound (CharAnims anim)
		{
			// The old sound fades even when the new animation has none.
			if(_currentAnimSound != null)
			{
				SoundHelper.fadeOutAndStop(_currentAnimSound, ANIM_SOUND_FADE_TIME);
			}

			if(anim.sounds != null && anim.autoplay)
			{
				// Sounds and animations are both indexed by the character's typeNum.
				var soundResource = anim.sounds[charEntity.typeNum];

				SoundHelper.playShort(soundResource, false);

				_currentAnimSound = soundResource;
			} else {
				_currentAnimSound = null;
			}
		}

		private void changeResource (CharAnims anim)
		{
			var resource = anim.anims[charEntity.typeNum];

			if(resource is SpriteResource)
			{
				changeSpriteResource(anim);
				return;
			}

			if(resource is MovieClipResource)
			{
				changeMovieClipResource(anim);
				return;
			}

			// Only sprite and movie-clip resources are supported; anything else throws.
			throw new Exception("bad resource type");
		}

		private void changeSpriteResource (CharAnims anim)
		{
			var resource = anim.anims[charEntity.typeNum];

			var sepResource = (SpriteResource)resource;
			_spriteRenderer.resource = sepResource;
			AnimationUtil.gotoFirstFrame(_spriteRenderer);

			// The entity's renderer changes only when switching between sprite and movie clip.
			if(charEntity.renderer != _spriteRenderer) { charEntity.renderer = _spriteRenderer; }

			_currentAnim = anim;
			_spriteRenderer.onPlayComplete(onCompleted);

			// Lets the current state react after the renderer or its resource has changed.
			charEntity.charState.onRendererChange();
		}

		private void changeMovieClipResource (CharAnims anim)
		{
			var resource = anim.anims[charEntity.typeNum];

			var mcResource = (MovieClipResource)resource;
			_movieClipRenderer.resource = mcResource;
			AnimationUtil.gotoFirstFrame(_movieClipRenderer);

			if(charEntity.renderer != _movieClipRenderer) { charEntity.renderer = _movieClipRenderer; }

			_currentAnim = anim;
			_movieClipRenderer.onPlayComplete(onCompleted);

			charEntity.charState.onRendererChange();
		}


		private void onCompleted (DisplayObjectRenderer obj)
		{
			_delay = null;
			EventUtil.dispatch(_playCompleteAction);

			// play clears the callback again, so the resumed main animation loops with no
			// completion action.
			if(_resumeMainAnimation && !isDisposed)
			{
				play(_mainAnim);
			}
		}
	}
}
