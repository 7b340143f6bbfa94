/*
 * Base behaviour state for a character entity. It owns a renderer controller that starts on the
 * breathing animation, and a sight object. It also declares internal virtual hooks for contacts,
 * touches, movement, sleep, activity and state changes. Every hook is empty here, so a derived
 * state overrides only the events it reacts to and the rest are ignored. The renderer controller
 * is created in the constructor but is attached as a component only during onInitialize.
 */
using System;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Core;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Components;
using Melrelix.Location.Elements.Char.Renderers;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Elements.DecorElemets.Butterfly;
using Melrelix.Physics;
using Melrelix.Physics.Collision;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Melrelix.Location.Elements.Char
{
	public class CharState : PhysicsEntityState
	{
		private CharRendererController _rendererController;
		private CharSight _sight;
		
		public bool sightIsActive = false;

		
		public CharState ()
		{
			// Created in the constructor so the rendererController property is usable before
			// initialization; it joins the components only in onInitialize.
			_rendererController = new CharRendererController (CharAnims.char_an_breathe);
			// Built here but never added as a component by this class; it is reachable only
			// through the sight property.
			_sight = new CharSight ();
		}

		public CharEntity charEntity
		{
			// Hard cast: a parent that is not a CharEntity throws InvalidCastException.
			get { return (CharEntity) parent; }
		}
		
		public CharRendererController rendererController
		{
			get { return _rendererController; }
		}

		public CharSight sight
		{
			get { return _sight; }
		}

		protected override void onInitialize ()
		{
			// Base initialization runs first, then the renderer controller is added to this
			// state's components.
			base.onInitialize ();
			
			addComponent (_rendererController);
		}

		internal virtual void onContactSticky (PhysicsContact contact)
		{
		}

		internal virtual void onSeparateSticky (PhysicsContact contact)
		{
		}

		internal virtual void onContactLamp (PhysicsContact contact)
		{
		}

		internal virtual void onContactFlash (PhysicsContact contact)
		{
		}

		internal virtual void onContactSaucepan (PhysicsContact contact)
		{
		}

		internal virtual void onContactThorn (PhysicsContact contact)
		{
		}

		internal virtual void onContactCommon (PhysicsContact contact)
		{
		}

		internal virtual void onContactChar (PhysicsContact contact)
		{
		}

		internal virtual void onOtherContactFlash (PhysicsContact contact)
		{
		}

		internal virtual void onChangeGameState ()
		{
		}

		internal virtual void onLeaveScreen ()
		{
		}

		internal virtual void onBodyStartSleeping ()
		{
		}

		internal virtual void onDelayActivity ()
		{
		}

		internal virtual void onActivityHappened ()
		{
		}

		internal virtual void onCharShoot (CharEntity charEntity)
		{
		}

		internal virtual void onSightActivateEvent (Boolean isActive)
		{
		}

		internal virtual void onButterFlyBite (ButterflyEntity butterfly)
		{
		}

		internal virtual void onRendererChange ()
		{
		}

		internal virtual void onTouchBegin (TouchLocation touch)
		{
		}

		internal virtual void onTouchEnd (TouchLocation touch)
		{
		}

		internal virtual void onTouchOnCharBegin ()
		{
		}

		internal virtual void onTouchOnCharEnd ()
		{
		}
		
		internal virtual void onPrevChangeStateEvent(ActorState state)
		{
		}

		internal virtual void onPostChangeStateEvent(ActorState state)
		{
		}

		internal virtual void onStopMoving ()
		{
		}

		internal virtual void onStartMoving ()
		{
		}
	}
}
