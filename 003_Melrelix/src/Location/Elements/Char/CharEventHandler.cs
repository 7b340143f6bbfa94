/*
 * Routes the character's events to whichever CharState is current. On initialization it subscribes
 * to game-state changes; to contact listeners between the character's tag and the sticky (contact
 * and separation), lamp, flash, saucepan, thorn, common and other-character tags; to flashes
 * touched by the other character; and to the entity's state, screen, sleep, activity, movement,
 * touch and shoot events. Each handler re-reads the current state from the entity, so a state
 * change applies to the next event without any re-subscription. Touch events are dropped while the
 * engine is paused.
 */
using ActionLib.Common.Utils;
using Melrelix.Bundles;
using Melrelix.Location.Actions;
using Melrelix.Location.Components;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Physics.Collision;
using Melrelix.Utils;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using ActionLib.Display;
using ActionLib.Engine.Core;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Elements.Char.Actions;
using Melrelix.Location.Elements.Char.Components;
using Melrelix.Physics;

namespace Melrelix.Location.Elements.Char
{
    public class CharEventHandler : CharController
    {
        /// <summary>
        /// Read on every access rather than cached; the cast throws if the current state is not a
        /// CharState.
        /// </summary>
        public CharState state { get { return charEntity.charState; } }

        public CharEventHandler()
        {
        }

        protected override void onInitialize()
        {
            // common
            loc.gameStateChangeEvent += onChangeGameState;

            // listeners
            loc.world.getContactListener(
                charEntity.tag, 
                PhysicsTag.STICKY).onContact += onContactSticky;
            
            loc.world.getContactListener(
                charEntity.tag, 
                PhysicsTag.STICKY).onSeparation += onSeparateSticky;

            loc.world.getContactListener(
                charEntity.tag,
                PhysicsTag.LAMP).onContact += onContactLamp;
            
            loc.world.getContactListener(
                charEntity.tag,
                PhysicsTag.FLASH).onContact += onContactFlash;
            
            loc.world.getContactListener(
                charEntity.tag,
                PhysicsTag.SAUCEPAN).onContact += onContactSaucepan;
            
            loc.world.getContactListener(
                charEntity.tag,
                PhysicsTag.THORN).onContact += onContactThorn;
			
            loc.world.getContactListener(
                charEntity.tag,
                PhysicsTag.COMMON).onContact += onContactCommon;

            // The other character's tag comes from the location, so each character listens only to
            // contacts keyed with its own tag first and its partner's second.
            loc.world.getContactListener(
                charEntity.tag, 
                loc.findOtherCharTag(charEntity)).onContact += onContactChar;
            
            // The key order is reversed here, so this character's state is told when the other
            // character touches a flash.
            loc.world.getContactListener(
                loc.findOtherCharTag(charEntity), 
                PhysicsTag.FLASH).onContact += onOtherContactFlash;

            // char
            charEntity.statePrevChangeEvent += onPrevChangeStateEvent;
            charEntity.statePostChangeEvent += onPostChangeStateEvent;
            charEntity.screenListener.leaveScreenEvent += onLeaveScreen;
            charEntity.bodyState.onSleep += onBodyStartSleeping;
            charEntity.activityListener.delayActivityEvent += onDelayActivity;
            charEntity.activityListener.activityEvent += onActivityHappened;
            charEntity.speedHandler.startMovingEvent += onStartMoving;
            charEntity.speedHandler.stopMovingEvent += onStopMoving;
            charEntity.input.touchBeginEvent += onTouchBegin;
            charEntity.input.touchEndEvent += onTouchEnd;
            charEntity.touchHandler.touchOnCharBeginEvent += onTouchOnCharBegin;
            charEntity.touchHandler.touchOnCharEndEvent += onTouchOnCharEnd;

            loc.charShootEvent += onCharShoot;
        }

        private void onStopMoving()
        {
            state.onStopMoving();
        }

        private void onStartMoving()
        {
            state.onStartMoving();
        }

        /// <summary>
        /// Touch input arriving while the engine is paused is dropped, whereas contact, movement
        /// and state events are forwarded regardless of pause.
        /// </summary>
        private void onTouchBegin(TouchLocation touch)
        {
            if (engine.isPaused)
            {
                return;
            }

            state.onTouchBegin(touch);
        }

        private void onTouchEnd(TouchLocation touch)
        {
            if (engine.isPaused)
            {
                return;
            }

            state.onTouchEnd(touch);
        }

        private void onTouchOnCharBegin()
        {
            if (engine.isPaused)
            {
                return;
            }

            state.onTouchOnCharBegin();
        }

        private void onTouchOnCharEnd()
        {
            if (engine.isPaused)
            {
                return;
            }

            state.onTouchOnCharEnd();
        }
        
        private void onActivityHappened()
        {
            state.onActivityHappened();
        }

        private void onOtherContactFlash(PhysicsContact contact)
        {
            state.onOtherContactFlash(contact);
        }

		private void onContactSticky(PhysicsContact contact)
        {
            state.onContactSticky(contact);
        }

        private void onSeparateSticky(PhysicsContact contact)
        {
            state.onSeparateSticky(contact);
        }

        private void onContactLamp(PhysicsContact contact)
        {
            state.onContactLamp(contact);
        }

        private void onContactFlash(PhysicsContact contact)
        {
            state.onContactFlash(contact);
        }

        private void onContactSaucepan(PhysicsContact contact)
        {
            state.onContactSaucepan(contact);
        }

        private void onContactThorn(PhysicsContact contact)
        {
            state.onContactThorn(contact);
        }

        private void onContactCommon(PhysicsContact contact)
        {
            state.onContactCommon(contact);
        }

        private void onContactChar(PhysicsContact contact)
        {
            state.onContactChar(contact);
        }

        private void onChangeGameState()
        {
            state.onChangeGameState();
        }

        private void onLeaveScreen()
        {
            state.onLeaveScreen();
        }

        private void onBodyStartSleeping()
        {
            state.onBodyStartSleeping();
        }
		
        private void onDelayActivity()
        {
            state.onDelayActivity();
        }

        /// <summary>
        /// The shoot event carries whichever character jumped, which may be this one or the other;
        /// the current state decides how to react.
        /// </summary>
        private void onCharShoot(CharEntity charEntity)
        {
            state.onCharShoot(charEntity);
        }
        
        private void onSightActivateEvent(bool isActive)
        {
            state.onSightActivateEvent(isActive);
        }

        /// <summary>
        /// The parameter hides the state property, so this.state is the current CharState and the
        /// argument is the state passed with the event.
        /// </summary>
        private void onPrevChangeStateEvent(ActorState state)
        {
            this.state.onPrevChangeStateEvent(state);
        }
        
        private void onPostChangeStateEvent(ActorState state)
        {
            this.state.onPostChangeStateEvent(state);
        }
    }
}
