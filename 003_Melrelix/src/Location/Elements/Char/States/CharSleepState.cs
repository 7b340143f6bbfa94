/*
 * Puts a character to sleep. It plays a fall-asleep animation and sound, then loops a sleep sound
 * once that animation ends. Two timers share one random start: a dream tip appears first, and
 * 10000 later an activity is dispatched. onActivityHappened hides the tip and switches to the
 * wake-up state. Both sound arrays are indexed by charEntity.typeNum, so only type numbers 0 and 1
 * have entries.
 */
using ActionLib.Common.Utils;
using ActionLib.Display.Utils;
using ActionLib.Engine.Core;
using ActionLib.Engine.Resources;
using Melrelix.Bundles;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Actions;
using Melrelix.Physics.Collision;

using System;
using ActionLib.Engine.Core;
using ActionLib.Common.Utils;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Actions;
using Melrelix.Physics.Collision;
using ActionLib.Engine.Resources;
using Melrelix.Bundles;
using Melrelix.Location.Elements.Char.States;

namespace Melrelix.Location.Elements.Char.States
{
	public class CharSleepState : CharState
	{
		private TimerActivity _showDreamTimer;
		private TimerActivity _hideDreamTimer;
		public CharSleepState() 
		{
			_fallSleepSounds = new SoundResource[] { SoundRes.char_an_sleep2, SoundRes.char_an_sleep2_purple };
			_sleepSounds     = new SoundResource[] { SoundRes.char_an_sleep,  SoundRes.char_an_sleep_purple};
		}

		protected override void onInitialize()
		{
			base.onInitialize();

			setTimers();

			isUpdatable = true;
			rendererController.mainAnim = CharAnims.char_an_slip2;
			// The fall animation plays once; mainAnim names the animation used after it.
			rendererController.playToEnd(CharAnims.char_an_slip, onFallSleepAnimationComplete);

			SoundResource soundToPlay = _fallSleepSounds[charEntity.typeNum];
			Melrelix.Bundles.SoundHelper.playShort(soundToPlay);
		}

		SoundResource[] _fallSleepSounds;
		SoundResource[] _sleepSounds;

		protected override void onDispose()
		{
			base.onDispose();

			SoundResource soundToStop = _sleepSounds[charEntity.typeNum];
			// Fades the looping sleep sound over 100 when the state is left.
			Melrelix.Bundles.SoundHelper.fadeOutAndStop(soundToStop, 100);
		}
		private void onFallSleepAnimationComplete()
		{
			SoundResource soundToPlay = _sleepSounds[charEntity.typeNum];
			Melrelix.Bundles.SoundHelper.playLong(soundToPlay, true);
		}

		protected override void onUpdate()
		{
			if (_showDreamTimer.tick)
			{
				charEntity.dreamTipsController.show();
			}

			if (_hideDreamTimer.tick)
			{
				charEntity.activityListener.dispatchActivity();
			}
		}

		private void setTimers()
		{
			// Example: a time of 12000 shows the dream at 12000 and dispatches the activity at
			// 22000.
			var time = RandomUtil.randomInt(5000, 25000);
			_showDreamTimer = new TimerActivity(time, 5);
			_hideDreamTimer = new TimerActivity(time + 10000, 5);
		}

		internal override void onActivityHappened()
		{
			charEntity.dreamTipsController.hide();
			charEntity.state = charEntity.wakeUpState;
		}

		internal override void onContactThorn(PhysicsContact contact)
		{
			CharActions.contactThorn(charEntity, contact);
		}

		internal override void onContactFlash(PhysicsContact contact)
		{
			CharActions.contactFlash(charEntity, contact);
			// A flash wakes the character straight into the stay state, skipping the wake-up
			// state.
			charEntity.state = charEntity.stayState;
		}

		internal override void onContactSticky(PhysicsContact contact)
		{
			CharActions.contactSticky(charEntity, contact);
		}
	}
}
