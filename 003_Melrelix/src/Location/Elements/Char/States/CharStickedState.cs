/*
 * Holds a character welded to a sticky element. On entry it silences the character's sounds, plays
 * breathing with the eyes on the user, and gives the Farseer weld joint a break limit and a Broke
 * handler. When the joint breaks, the character switches to its fly state; disposal unhooks the
 * handler and drops the joint reference. Thorn, flash, lamp and common contacts go to CharActions
 * helpers, while char contacts and the other character's flash contacts start hit or happy idle
 * processes.
 */
using ActionLib.Engine.Core;
using ActionLib.Motion;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Actions;
using Melrelix.Location.Elements.Sticky;
using Melrelix.Physics;
using Melrelix.Physics.Collision;
using Melrelix.Physics.Joints;
using Melrelix.Utils;
using Microsoft.Xna.Framework;
using System;

#region \[ Using \] -------------------------------/

#endregion

namespace Melrelix.Location.Elements.Char.States
{
    public class CharStickedState : CharStaticState
    {
        #region \[ Properties \] ---------------------/

        public StickyEntity sticky;
        /// <summary>
        /// Must be assigned before the state initializes, since onInitialize dereferences it.
        /// onDispose sets it back to null, so each entry needs a joint assigned again.
        /// </summary>
        public PhysicsWeldJoint joint;
        public long destroyStep;
        #endregion

        #region \[ Constructors \] -------------------/
        #endregion

        #region \[ Template methods \] ---------------/

        protected override void onInitialize()
        {
            base.onInitialize();
            // Sounds stay disabled for as long as the character is stuck; nothing in this state
            // turns them back on.
            charEntity.soundsController.enabled = false;
            rendererController.mainAnim = CharAnims.char_an_breathe;
            rendererController.play(CharAnims.char_an_breathe);
            idleController.isActive = true;
            eyesController.lookAtUserImmediately();
            idleController.setProcess(idleController.lookAtUser);
            // Farseer breaks the joint and raises Broke once the force it transmits exceeds this
            // Breakpoint, here 4000.
            joint.boxJoint.Breakpoint = 4000f;
            joint.boxJoint.Broke += onBrokeJoint;
        }

        protected override void onDispose()
        {
            // Unsubscribing here stops a later break of the same Farseer joint from switching this
            // character's state after it has left this state.
            joint.boxJoint.Broke -= onBrokeJoint;
            joint = null;
        }
        #endregion

        #region \[ Heavies \] ------------------------/

        private void onBrokeJoint(Joint joint, float f)
        {
            // The transform event is sent while this state is still current, before the switch to
            // flying.
            charEntity.dispatchForceChangedTransformEvent();
            charEntity.state = charEntity.flyState;
        }

        #endregion

        #region \[ Callbacks \] ----------------------/

        internal override void onSightActivateEvent(bool isActive)
        {
            base.onSightActivateEvent(isActive);
            idleController.onSightActivateEvent(isActive);
            eyesController.onSightActivateEvent(isActive);
            sightIsActive = isActive;
            // Leaving sight restores the same resting clip and user-facing eyes that onInitialize
            // sets up.
            if (!isActive)
            {
                rendererController.mainAnim = CharAnims.char_an_breathe;
                rendererController.play(CharAnims.char_an_breathe);
                eyesController.lookAtUserImmediately();
                idleController.setProcess(idleController.lookAtUser);
            }
        }

        internal override void onContactThorn(PhysicsContact contact)
        {
            CharActions.contactThorn(charEntity, contact);
        }

        internal override void onContactFlash(PhysicsContact contact)
        {
            CharActions.contactFlash(charEntity, contact);
        }

        internal override void onContactLamp(PhysicsContact contact)
        {
            // Lamp contacts are ignored once the goal state is reached.
            if (LocController.loc.gameState == GameState.GOAL)
                return;

            CharActions.contactLamp(charEntity, contact);
        }


        internal override void onContactChar(PhysicsContact contact)
        {
            charEntity.activityListener.dispatchActivity();
            idleController.charHit.customFinalProcess = idleController.followChar;
            idleController.setProcess(idleController.charHit);
        }

        internal override void onOtherContactFlash(PhysicsContact contact)
        {
            var otherChar = LocController.loc.findOtherChar(charEntity);
            // Unlike the stay state, there is no check here for happy3 already being the current
            // process.
            if (charEntity.charState.rendererController.currentAnim == CharAnims.char_an_hit ||
                otherChar.isDead)
                return;
            idleController.charHappy3.customFinalProcess = idleController.followChar;
            idleController.setProcess(idleController.charHappy3);
        }

        internal override void onContactCommon(PhysicsContact contact)
        {
            CharActions.contactCommon(charEntity, contact);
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
