/*
 * Plays a hit sound on contacts between the character's tag and COMMON bodies. It plays at most
 * once per 1000 milliseconds of Environment.TickCount, and only while enabled, on screen, outside
 * the GOAL state and faster than 140 units.
 */
using ActionLib.Display;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Physics.Collision;
using System;

namespace Melrelix.Location.Elements.Char.Components
{
	public class CharSoundsController : CharController
	{
		private const Int32 MIN_SOUND_TIME = 1000;
		
		private Int32 _lastSoundTime;
		
		public Boolean enabled = true;

		protected override void onInitialize ()
		{
			// Starting 100 ms ahead makes deltaTime begin at -100, so the first hit can sound only
			// about 1100 ms after initialization.
			_lastSoundTime = Environment.TickCount + 100;
			
			loc.world.getContactListener(charEntity.tag, PhysicsTag.COMMON).onContact += onContact;
		}

		protected override void onDispose ()
		{
			loc.world.getContactListener(charEntity.tag, PhysicsTag.COMMON).onContact -= onContact;
		}

		private void onContact (PhysicsContact contact)
		{
			if (!enabled)
			{
				return;
			}
			
			Int32 deltaTime = Environment.TickCount - _lastSoundTime;
			Single speed = charEntity.body.linearVelocity.Length ();

			if (deltaTime > MIN_SOUND_TIME &&
				charEntity.screenListener.isInScreenBounds &&
				loc.gameState != GameState.GOAL &&
				speed > 140)
			{
				// The character's typeNum picks the sound by index.
				var sound = CharAnims.char_an_hit.sounds[charEntity.typeNum];
				SoundHelper.playShort (sound);

				_lastSoundTime = Environment.TickCount;
			}
		}
	}
}
