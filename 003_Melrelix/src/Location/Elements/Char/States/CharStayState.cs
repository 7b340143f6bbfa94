/*
 * Keeps a resting character upright and reactive. On entry it normalizes the body angle, and on
 * every entry except the first it tweens the body back to the nearest upright angle. It then picks
 * the breathe or sad clip and points the eyes and idle controller at the user. While updating, a
 * timer repeats the rotation correction; after the character leaves the screen during play, a
 * delayed check runs the level-fail action. Contact, touch, sight and inactivity callbacks hand
 * off to CharActions helpers, start idle processes, or switch the entity to its sleep or fly
 * state.
 */
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Resources;
using ActionLib.Motion;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Actions;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Actions;
using Melrelix.Location.Elements.Char.Components;
using Melrelix.Physics;
using Melrelix.Physics.Collision;
using Melrelix.Utils;
using System;
using Microsoft.Xna.Framework;


#region \[ Using \] -------------------------------/

#endregion

namespace Melrelix.Location.Elements.Char.States
{
    public class CharStayState : CharStaticState
    {
        #region \[ Constants \] ----------------------/
        /// <summary>
        /// Angle tolerance in radians. An entity whose angle on entry is further than this from its
        /// upright target gets the rotate-back sound.
        /// </summary>
        private const float DELTA_ROTATION = 0.20f;
        #endregion
        #region \[ Properties \] ---------------------/

        /// <summary>
        /// False until the first onInitialize of this instance finishes. Only the first entry into
        /// this state skips the rotation tween; every later entry starts it.
        /// </summary>
        private bool _makeRotationCorrection;
        private TimerActivity _correctRotationTimer = new TimerActivity(3000, 1000);
        /// <summary>
        /// Indexed by charEntity.typeNum, so typeNum must be 0 or 1 for these two sounds.
        /// </summary>
        private SoundResource[] _rotateBackSounds;
        private CharNearestController _nearestController = new CharNearestController();
        /// <summary>
        /// Set by onLeaveScreen, which creates _delayFail at the same time. While this is true,
        /// onUpdate keeps polling that delay.
        /// </summary>
        private bool _checkFailStarted = false;
        private DelayActivity _delayFail;

        #endregion

        #region \[ Constructors \] -------------------/

        public CharStayState()
        {
            _rotateBackSounds = new[] { SoundRes.char_returns, SoundRes.char_returns_purple };
        }
        #endregion

        #region \[ Template methods \] ---------------/

        protected override void onInitialize()
        {
            base.onInitialize();
            isUpdatable = true;
            idleController.isActive = true;
            _checkFailStarted = false;
            // Normalizes before correctRotation and the sound check below, which both compare the
            // angle against π to choose 0 or 2π.
            physicsEntity.body.rotation.angle = Geom.normalizeAngle(physicsEntity.body.rotation.angle);
            physicsEntity.body.applyRotation();
            if (_makeRotationCorrection)
                correctRotation();
            _makeRotationCorrection = true;
            initializeRenderer();
            // Example: an angle of 3.5 is above π, so the target is 2π (about 6.28), a gap of
            // about 2.78. That exceeds 0.20 and plays the sound during GAME with sight off. An
            // angle of 0.1 targets 0, a gap of 0.1, so there is no sound.
            float angle = physicsEntity.body.rotation.angle > MathHelper.Pi ? MathHelper.TwoPi : 0;
            if (Math.Abs(physicsEntity.body.rotation.angle - angle) > DELTA_ROTATION)
                if (LocController.loc.gameState == GameState.GAME && !sightIsActive)
                    SoundHelper.playShort(_rotateBackSounds[charEntity.typeNum]);
            eyesController.lookAtUserImmediately();
            idleController.setProcess(idleController.lookAtUser);
            addComponent(_nearestController);

            // A touch that is already on the character when this state starts activates sight at
            // once, without waiting for a new touch-begin callback.
            if (charEntity.touchHandler.isTouchedOnChar)
                onTouchOnCharBegin();
        }

        private void initializeRenderer()
        {
            rendererController.mainAnim = CharAnims.char_an_breathe;
            // mainAnim is always breathe; only the first clip differs. When the game is lost with
            // the character on screen, sad is played to its end and stopped.
            switch (LocController.loc.gameState)
            {
                case GameState.LOSE:
                    if (!charEntity.screenListener.isInScreenBounds)
                    {
                        rendererController.play(CharAnims.char_an_breathe);
                    }
                    else
                    {
                        rendererController.playToEndAndStop(CharAnims.char_an_sad);
                    }
                    break;
                default:
                    rendererController.play(CharAnims.char_an_breathe);
                    break;
            }
        }

        internal override void onSightActivateEvent(bool isActive)
        {
            base.onSightActivateEvent(isActive);
            idleController.onSightActivateEvent(isActive);
            eyesController.onSightActivateEvent(isActive);
            sightIsActive = isActive;
            if (isActive)
            {
                // Silences the rotate-back sound as soon as sight turns on, in line with the
                // sightIsActive check in onInitialize.
                SoundHelper.fadeOutAndStop(_rotateBackSounds[charEntity.typeNum], 0);
            }
        }
        protected override void onUpdate()
        {
            if (_correctRotationTimer.tick)
                correctRotation();
            if (_checkFailStarted)
            {
                // Clears the check once the character is back inside the screen bounds, but the
                // fail test below still runs in this same update.
                _checkFailStarted = !charEntity.screenListener.isInScreenBounds;
                // The isInitialized check keeps LevelFailAction from being executed again while
                // the pool's fail action is already initialized.
                if (_delayFail.complete && !LocController.loc.actorsPool.levelFailAction.isInitialized)
                {
                    LevelFailAction.execute();
                }
            }
        }
        #endregion
        #region \[ Heavies \] ------------------------/

        private void correctRotation()
        {
            // Picks the upright angle on the same side as the current one. For example, 5.0 tweens
            // up to 2π, a turn of about 1.28, rather than down to 0.
            float angle = physicsEntity.body.rotation.angle > MathHelper.Pi ? MathHelper.TwoPi : 0;
            TweenUtil.tweenSelf(physicsEntity.body, 350).add(PhysicsBody.ROTATION, angle);
        }

        internal override void onOtherContactFlash(PhysicsContact contact)
        {
            var otherChar = LocController.loc.findOtherChar(charEntity);
            if (charEntity.charState.rendererController.currentAnim == CharAnims.char_an_hit ||
                otherChar.isDead || idleController.currentProcess == idleController.charHappy3)
                return;

            // When happy3 ends, the idle controller goes on to followChar. This chain is not
            // started while the hit clip plays, while the other character is dead, or while happy3
            // is already current.
            idleController.charHappy3.customFinalProcess = idleController.followChar;
            idleController.setProcess(idleController.charHappy3);
        }
        #endregion

        #region \[ Callbacks \] ----------------------/

        internal override void onLeaveScreen()
        {
            // Only a screen exit during GAME starts the fail check. A second exit while a check is
            // pending does not restart the 1500 delay.
            if (LocController.loc.gameState != GameState.GAME || _checkFailStarted) return;
            _checkFailStarted = true;
            _delayFail = new DelayActivity(1500); 
        }

        internal override void onContactChar(PhysicsContact contact)
        {
            // Reports activity before the hit clip, which then hands over to followChar.
            charEntity.activityListener.dispatchActivity();
            idleController.charHit.customFinalProcess = idleController.followChar;
            idleController.setProcess(idleController.charHit);
        }

        internal override void onContactThorn(PhysicsContact contact)
        {
            CharActions.contactThorn(charEntity, contact);
        }


        internal override void onContactFlash(PhysicsContact contact)
        {
            CharActions.contactFlash(charEntity, contact);
        }


        internal override void onContactSticky(PhysicsContact contact)
        {
            CharActions.contactSticky(charEntity, contact);
        }

        internal override void onSeparateSticky(PhysicsContact contact)
        {
            CharActions.separateSticky(charEntity, contact);
        }


        internal override void onDelayActivity()
        {
            // Inactivity sends the character to sleep, except when the goal has been reached or
            // sleep is disabled for the location.
            if ((LocController.loc.gameState == GameState.GOAL) || (!LocController.loc.charSleepEnabled))
                return;
            charEntity.state = charEntity.sleepState;
        }

        internal override void onStartMoving()
        {
            // Sight is turned off on whatever state the entity currently holds, before the switch
            // to flying.
            CharActions.deactivateSight((CharState)physicsEntity.state, false);
            physicsEntity.state = charEntity.flyState;
        }

        internal override void onTouchOnCharBegin()
        {
            CharActions.activateSight(this);
        }

        internal override void onTouchOnCharEnd()
        {
            CharActions.deactivateSight(this, true);
        }
        #endregion
    }
}
