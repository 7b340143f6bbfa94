/*
 * A physics-backed character that holds one reusable instance of each of its states, plus
 * references to its controllers and listeners. The constructor sets the type, which also fixes
 * typeNum, and adds the activity and dream-tips components. The remaining components are added
 * during initialization, which then enters the stay state. tag maps the type to the physics tag
 * used for contact listeners, and the two dispatch methods raise the entity's events.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Engine.Core;
using ActionLib.Engine.Renderers;
using Melrelix.Location.Data;
using Melrelix.Location.Input;
using Microsoft.Xna.Framework.Input.Touch;
using ActionLib.Display;
using Melrelix.Location.Abstracts;
using Melrelix.Physics.Collision;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Elements.Char.Components;
using Melrelix.Location.Controllers;

namespace Melrelix.Location.Elements.Char
{
    public class CharEntity : PhysicsEntity
    {
        private CharType _type;

        /// <summary>
        /// 0 for red and 1 for any other type; used as an index into the per-type animation and
        /// sound tables.
        /// </summary>
        private int _typeNum;
        
        public event Action<bool> sightActivateEvent;

        public event Action forceChangedTransformEvent;

        /// <summary>
        /// When set, contactFlash ignores flashes touched by this character.
        /// </summary>
        public bool isDead;
        
        /// <summary>
        /// Set when aiming starts and cleared when it ends, by CharActions.
        /// </summary>
        public bool sightWasActive;

        public CharEventHandler eventHandler;

        public BodyStateListener bodyState;

        public FloorListener floor;
        
        public LeaveScreenListener screenListener;

        public ActorWallShadowController wallShadow;

        public CharFloorShadow floorShadow;

        public CharTrailController trail;

        public DreamTipsController dreamTipsController;

        public ActivityListener activityListener;

        public LocInputListener input;

        public CharTouchHandler touchHandler;

        public SpeedThresholdHandler speedHandler;

        public CharSoundsController soundsController;

        /// <summary>
        /// Each state is created once per entity and reused, so fields such as
        /// stickedState.destroyStep persist between visits to a state.
        /// </summary>
        public CharStayState stayState = new CharStayState();
        public CharFlyState flyState = new CharFlyState();
        public CharGoalState goalState = new CharGoalState();
        public CharThornedState thornedState = new CharThornedState();
        public CharStickedState stickedState = new CharStickedState();
        public CharSleepState sleepState = new CharSleepState();
        public CharWakeUpState wakeUpState = new CharWakeUpState();

        public CharEntity(CharType charType)
        {
            type = charType;
            
            addComponent(activityListener = new ActivityListener());
            addComponent(dreamTipsController = new DreamTipsController());
        }

        public string tag
        {
            get
            {
                switch(type)
                {
                    case CharType.RED:
                        return PhysicsTag.CHAR_RED;
                    case CharType.PURPLE:
                        return PhysicsTag.CHAR_PURPLE;
                }

                // A type other than red or purple has no tag.
                return null;
            }
        }

        public CharType type
        {
            get { return _type; }
            set
            {
                _type = value;
                
                _typeNum = _type == CharType.RED ? 0 : 1;
                
            }
        }

        public int typeNum { get { return _typeNum; } }

        /// <summary>
        /// Throws if the current state is not a CharState.
        /// </summary>
        public CharState charState { get { return (CharState) state; } }

        protected override void onInitialize()
        {
            // input is assigned before the components are added. CharEventHandler subscribes to
            // input, screenListener, bodyState, activityListener, speedHandler and touchHandler,
            // and every one of them is assigned before it.
            input = GameLocation.instance.input.getListener(LocGestures.CHAR_TOUCH);

            addComponent(touchHandler = new CharTouchHandler());
            addComponent(bodyState = new BodyStateListener());
            addComponent(speedHandler = new SpeedThresholdHandler());
            addComponent(screenListener = new LeaveScreenListener());
            addComponent(floor = new FloorListener());
            addComponent(eventHandler = new CharEventHandler());
            addComponent(new CharElastic());
            addComponent(new EdgeScreenCaseController());
            addComponent(new SoundsCollisionController(tag));
            addComponent(soundsController = new CharSoundsController());

            // The stay state is entered last, once every component exists.
            state = stayState;
        }

        public void dispatchSightActivateEvent(bool active)
        {
            EventUtil.dispatch(sightActivateEvent, active);
        }

        public void dispatchForceChangedTransformEvent()
        {
            EventUtil.dispatch(forceChangedTransformEvent);
        }
    }
}
