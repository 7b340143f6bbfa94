/*
 * Runs the wake-up animation once, with a type-specific sound, then returns the character to its
 * stay state. A touch on the character skips straight to stay.
 */
using ActionLib.Engine.Resources;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using System;


#region \[ Using \] -------------------------------/

#endregion

namespace Melrelix.Location.Elements.Char.States
{
    public class CharWakeUpState : CharState
    {
        #region \[ Properties \] ---------------------/

        private SoundResource[] _sleepSounds;
        #endregion

        #region \[ Constructors \] -------------------/

        public CharWakeUpState()
        {
            // Indexed by charEntity.typeNum, so only types 0 and 1 have a sound.
            _sleepSounds = new[] { SoundRes.char_an_sleep3, SoundRes.char_an_sleep3_purple };
        }
        #endregion

        #region \[ Template methods \] ---------------/

        protected override void onInitialize()
        {
            base.onInitialize();
            // The stay state is entered from onPlayCompleted when this clip reaches its end.
            rendererController.playToEnd(CharAnims.char_an_slip3, onPlayCompleted);
            var sound = _sleepSounds[charEntity.typeNum];
            SoundHelper.playShort(sound);
        }
        #endregion

        #region \[ Heavies \] ------------------------/

        private void onPlayCompleted()
        {
            charEntity.state = charEntity.stayState;
        }
        #endregion

        #region \[ Callbacks \] ----------------------/

        internal override void onTouchOnCharBegin()
        {
            charEntity.state = charEntity.stayState;
        }
        #endregion
    }
}
