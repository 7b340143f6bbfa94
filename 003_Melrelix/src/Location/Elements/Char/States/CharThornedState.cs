/*
 * Plays the death sequence for a character that touched thorns. It marks the entity dead, mutes
 * its sounds and plays the died clip once. When the clip ends, it fades the display to
 * transparent, shows a type-specific explosion with a sound, and detaches the shadows and the
 * trail.
 */
using ActionLib.Display;
using ActionLib.Motion;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using System;


#region \[ Using \] -------------------------------/

#endregion

namespace Melrelix.Location.Elements.Char.States
{
    public class CharThornedState : CharState
    {
        #region \[ Constructors \] -------------------/

        public CharThornedState()
        {
        }
        #endregion

        #region \[ Template methods \] ---------------/

        protected override void onInitialize()
        {
            base.onInitialize();
            charEntity.isDead = true;
            charEntity.soundsController.enabled = false;
            rendererController.mainAnim = CharAnims.char_an_died;
            rendererController.playToEndAndStop(CharAnims.char_an_died, onRendererComplete);
        }
        #endregion

        #region \[ Heavies \] ------------------------/

        private void onRendererComplete()
        {
            var dObj = charEntity.renderer.displayObject;
            // The fade runs over 200 while the explosion effect below is shown at the same spot.
            TweenUtil.tweenSelf(dObj).duration(200).add(DisplayObject.ALPHA, 0);
            // The explosion clip is chosen by typeNum and placed at the character's position in
            // the sticky front layer.
            LocController.loc.showParticleEffect(CharAnims.char_explosion.anims[charEntity.typeNum],
                                                 charEntity.position, LocController.loc.stickyFrontLayer);
            SoundHelper.playShort(SoundRes.fluff_flies);
            charEntity.wallShadow.removeSelf();
            charEntity.floorShadow.removeSelf();
            // The trail may be absent, so it is only removed when set.
            if (charEntity.trail != null)
                charEntity.trail.removeSelf();
        }
        #endregion
    }
}
