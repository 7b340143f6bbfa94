/*
 * Builds one level from its level file and runs it until disposed. The constructor reads the
 * level, walkthrough and saved data, creates the engine, picks the input wrapper for the behaviour
 * and sets up the physics world from the app config. build then adds the engine components in step
 * order, stacks the display layers and runs one processor per level element, then the floor. It
 * also adds the decor bugs and the controllers, and starts the engine. The game state moves
 * through setGameState, which raises gameStateChangeEvent; pause keeps the previous state for
 * resume. flushLocationData writes the run's results into the level's saved data.
 */
using System;
using System.Collections.Generic;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;
using ActionLib.Engine.Media;
using ActionLib.Engine.Particles;
using ActionLib.Engine.Resources;
using ActionLib.Motion;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Data.Repository;
using Melrelix.Location.Components;
using Melrelix.Location.Controllers;
using Melrelix.Location.Data;
using Melrelix.Location.Elements;
using Melrelix.Location.Elements.Car;
using Melrelix.Location.Elements.Char;
using Melrelix.Location.Elements.DecorElemets.Butterfly;
using Melrelix.Location.Elements.DecorElemets.Cockroach;
using Melrelix.Location.Elements.DestroyablePlatform;
using Melrelix.Location.Elements.Flash;
using Melrelix.Location.Elements.Joints.Revolute;
using Melrelix.Location.Elements.Sticky;
using Melrelix.Location.Elements.Thorn;
using Melrelix.Location.Elements.Tin;
using Melrelix.Location.Input;
using Melrelix.Location.Shadow;
using Melrelix.Location.Tips;
using Melrelix.Physics;
using Microsoft.Xna.Framework;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Location
{
    /// <summary>
    /// The level being played: builds it from its level file, runs its engine and physics world,
    /// holds its display layers, characters, lamp, scores and input, and tracks the game state.
    /// </summary>
    public class GameLocation : AppContext
    {
        /// <summary>
        /// The processor of each element id of the level files; a new one per element.
        /// </summary>
        private static readonly Dictionary<string, Func<ProcessorBase>> processors = new Dictionary<string, Func<ProcessorBase>>
        {
            { "back01", () => new BackgroundProcessor(LocBundle.back01_wall, LocBundle.back01_floor, LocBundle.back01_ceiling) },
            { "char_red", () => new CharProcessor(CharType.RED) },
            { "char_purple", () => new CharProcessor(CharType.PURPLE) },
            { "lamp", () => new LampProcessor() },
            { "flash", () => new FlashProcessor() },
            { "base_wooden_2", () => new StaticObjectProcessor(LocBundle.base_wooden_2) },
            { "sticky_2", () => new StickyProcessor(false, LocBundle.sticky_2, LocBundle.sticky_2_front) },
            { "thorn_2", () => new ThornProcessor(LocBundle.thorn_2) },
            { "box_wood", () => new DynamicObjectProcessor(LocBundle.box_wood, appData.config.materials["wood"]) },
            { "tin_1", () => new TinProcessor(LocBundle.tin_1, appData.config.materials["tin"]) },
            { "destroyable_platform", () => new DestroyablePlatformProcessor(1) },
            { "joint_revolute", () => new RevoluteProcessor(LocBundle.socket) },
            { "car_fire", () => new CarProcessorA() }
        };

        /// <summary>
        /// build makes this many butterflies and a single cockroach.
        /// </summary>
        private const int BUTTERFLIES_COUNT = 2;
        /// <summary>
        /// The brightness fadeContent tweens the content to; unfadeContent tweens back to 1.
        /// </summary>
        private const float FADED_BRIGHTNESS = 0.35f;
        private const int FADE_TIME = 300;

        /// <summary>
        /// Set in createInstance before build runs, and null again after disposeInstance.
        /// </summary>
        public static GameLocation instance { get; private set; }

        /// <summary>
        /// Raised after the new location is built, and after the old one is torn down and instance
        /// is cleared.
        /// </summary>
        public static event Action locationCreateEvent;
        public static event Action locationDisposeEvent;

        public event Action gameStateChangeEvent;
        public event Action flashCountChangeEvent;
        public event Action jumpCountChangeEvent;
        public event Action<CharEntity> charShootEvent;
        public event Action carTouchEvent;

        /// <summary>
        /// Chooses the input wrapper in the constructor: a recorder for TUTORIAL_WRITE, a player
        /// for TUTORIAL_READ, the plain screen wrapper otherwise.
        /// </summary>
        public readonly LocationBehaviour behaviour;
        /// <summary>
        /// The pack and level numbers as passed in, not the patched numbers used to read the files.
        /// </summary>
        public readonly int packNum;
        public readonly int levelNum;

        public readonly LevelConfig levelConfig;
        public readonly LevelData levelData;
        public readonly WalkthroughConfig walkthroughConfig;

        public readonly Engine engine;
        public readonly PhysicsWorld world;
        public readonly ActorsPool actorsPool = new ActorsPool();
        public readonly LocActivityListener activityListener = new LocActivityListener();

        /// <summary>
        /// Fed one state per engine frame by inputWrapper; inputListener is its TOUCH-priority
        /// listener.
        /// </summary>
        public readonly LocInput input = new LocInput();
        public readonly LocInputListener inputListener;
        public readonly LocInputWrapper inputWrapper;

        public readonly List<ButterflyEntity> butterflies = new List<ButterflyEntity>();
        public readonly List<CockroachEntity> cockroaches = new List<CockroachEntity>();

        /// <summary>
        /// shadow reads it through a lambda at each call, so it sees the lamp the processors set.
        /// </summary>
        public LampEntity lamp { get; internal set; }
        public CharEntity charRed { get; set; }
        public CharEntity charPurple { get; set; }
        public LocLightingController lightingController { get; private set; }

        /// <summary>
        /// Read once in build. The shadow controller is added either way; the lighting controller
        /// only while this is true, so lightingController stays null otherwise.
        /// </summary>
        public bool globalShadowEnabled = true;
        public bool charSleepEnabled = true;
        public int revoluteCount;
        public int totalRevolutePressed;

        /// <summary>
        /// How far the view may scroll past the room's edge.
        /// </summary>
        public int overMargin = 100;
        /// <summary>
        /// Set in the constructor to true when the app is shorter than the room's height.
        /// </summary>
        public bool verticalScrollEnabled;

        /// <summary>
        /// The container passed in. build adds the layers to it in the order of its array, back to
        /// front.
        /// </summary>
        public readonly DisplayContainer content;
        public readonly DisplayContainer backLayer = new DisplayContainer();
        public readonly DisplayContainer floorLayer = new DisplayContainer();
        public readonly DisplayContainer wallShadowLayer = new DisplayContainer();
        public readonly DisplayContainer backElementsLayer = new DisplayContainer();
        public readonly DisplayContainer elementsLayer = new DisplayContainer();
        public readonly DisplayContainer jointsLayer = new DisplayContainer();
        public readonly DisplayContainer middleLayer = new DisplayContainer();
        public readonly DisplayContainer stickyFrontLayer = new DisplayContainer();
        public readonly DisplayContainer frontElementsLayer = new DisplayContainer();
        public readonly DisplayContainer bugsLayer = new DisplayContainer();
        /// <summary>
        /// The dark of the global shadow, under the tips so the goal eyes glow over it.
        /// </summary>
        private readonly DisplayContainer _shadowLayer = new DisplayContainer();
        public readonly DisplayContainer trajectoryLayer = new DisplayContainer();
        public readonly DisplayContainer tipsLayer = new DisplayContainer();
        public readonly DisplayContainer foreLayer = new DisplayContainer();

        /// <summary>
        /// _stateBeforePause only holds a meaningful value once pause has run.
        /// </summary>
        private GameState _gameState = GameState.INACTIVE;
        private GameState _stateBeforePause;
        private int _flashCount;
        private int _jumpsCount;
        /// <summary>
        /// Assigned in build; flushLocationData reads it.
        /// </summary>
        private LocationTimeCounter _timeCounter;

        /// <summary>
        /// The level files of pack 1 levels 1 to 6 are pack 0's on Android, and so are their
        /// walkthroughs; the numbers kept here are the unpatched ones.
        /// </summary>
        private GameLocation(int packNum, int levelNum, DisplayContainer container, LocationBehaviour behaviour)
        {
            this.packNum = packNum;
            this.levelNum = levelNum;
            this.behaviour = behaviour;
            content = container;

            // The files are read with the patched pack number, while levelData below is looked up
            // with the unpatched one.
            int filePackNum = PackList.patchVersionPackNum(packNum, levelNum);
            levelConfig = LevelRepository.create().readLevel(filePackNum, levelNum);
            walkthroughConfig = appData.walkthroughRepo.readWalkthrough(filePackNum, levelNum);
            levelData = PackList.getLevelDataByNum(packNum, levelNum);

            engine = new Engine(content);
            // The listener of priority LocInput.TOUCH, the last to get a touch begin. Asking again
            // for that priority returns the same object.
            inputListener = input.getListener(LocInput.TOUCH);
            switch (behaviour)
            {
                case LocationBehaviour.TUTORIAL_WRITE:
                    inputWrapper = new LocInputRecorder();
                    break;
                case LocationBehaviour.TUTORIAL_READ:
                    // The recorded states of this level's walkthrough. The player steps through
                    // them by frame and ignores the real screen.
                    inputWrapper = new LocInputPlayer(walkthroughConfig.data);
                    break;
                default:
                    inputWrapper = new LocInputWrapper();
                    break;
            }

            // Gravity, time step and world scale all come from the shared app config, so every
            // level runs the same physics.
            AppConfig config = appData.config;
            world = new PhysicsWorld();
            world.gravity = config.gravity;
            world.timeStep = config.timeStep;
            world.worldScale = config.worldScale;

            verticalScrollEnabled = appSize.Y < LocConstants.LOC_HEIGHT;
        }

        // ________________________________________________________________________________________________
        // instance
        //

        /// <summary>
        /// The location is the current instance while its elements are built, since they reach it
        /// through GameLocation.instance.
        /// </summary>
        public static void createInstance(int packNum, int levelNum, DisplayContainer container, LocationBehaviour behaviour)
        {
            appData.packNum = packNum;
            appData.levelNum = levelNum;
            // instance is set before build because the element code reaches the location through
            // it. The create event waits until the level is fully built and the engine started.
            instance = new GameLocation(packNum, levelNum, container, behaviour);
            instance.build();
            EventUtil.dispatch(locationCreateEvent);
        }

        public static void disposeInstance()
        {
            // Listeners see DISPOSING while the engine still exists. Only after that is the engine
            // disposed, the content detached and instance cleared, and then the dispose event is
            // raised. Calling this with no current instance throws NullReferenceException.
            instance.setGameState(GameState.DISPOSING);
            instance.engine.dispose();
            instance.content.detachFromContainer();
            instance = null;
            EventUtil.dispatch(locationDisposeEvent);
        }

        /// <summary>
        /// The input comes first in every engine step and the world second, so a touch acts in the
        /// step it is read and the recorded frames replay alike.
        /// </summary>
        private void build()
        {
            engine.addComponent(inputWrapper);
            engine.addComponent(world);

            // Listed back to front. _shadowLayer sits under trajectoryLayer, tipsLayer and
            // foreLayer, so those draw over the global shadow.
            foreach (var layer in new[] { backLayer, floorLayer, wallShadowLayer, backElementsLayer, elementsLayer, jointsLayer, middleLayer,
                stickyFrontLayer, frontElementsLayer, bugsLayer, _shadowLayer, trajectoryLayer, tipsLayer, foreLayer })
            {
                content.addChild(layer);
            }

            // Each element gets a fresh processor from its factory. An id missing from the table
            // makes the dictionary indexer throw KeyNotFoundException, and the build stops there.
            foreach (var element in levelConfig.elements)
            {
                process(processors[element.id](), element);
            }
            // The floor is added after the level's elements and takes no element data, so null is
            // passed.
            process(new FloorProcessor(), null);

            for (int i = 0; i < BUTTERFLIES_COUNT; i++)
            {
                var butterfly = ButterflyEntity.createButterfly(this);
                butterflies.Add(butterfly);
                engine.addComponent(butterfly);
            }
            var cockroach = CockroachEntity.createCockroach(this);
            cockroaches.Add(cockroach);
            engine.addComponent(cockroach);

            // The assignment keeps a reference for flushLocationData while it adds the counter to
            // the engine.
            engine.addComponent(_timeCounter = new LocationTimeCounter());
            engine.addComponent(new BackSoundsController(true));
            // The lambda is evaluated on each call rather than captured once, so it sees the lamp
            // a processor set and any later change to it.
            var shadow = new GlobalShadowController(() => lamp, _shadowLayer);
            engine.addComponent(shadow);
            // Reads the flag once, so changing it after build has no effect.
            if (globalShadowEnabled)
            {
                engine.addComponent(lightingController = new LocLightingController(shadow));
            }
            engine.addComponent(new LocScrollController(content));
            engine.addComponent(new TipsController());

            // Started only after every component is added, so the first step already runs input,
            // world and controllers in their set order.
            engine.start();
        }

        /// <summary>
        /// loc must be set before process, since processors build into the location through it (the
        /// floor uses loc.world).
        /// </summary>
        private void process(ProcessorBase processor, ElementType element)
        {
            processor.loc = this;
            processor.process(element);
        }

        // ________________________________________________________________________________________________
        // game state
        //

        public GameState gameState
        {
            get { return _gameState; }
        }

        public void activate()
        {
            setGameState(GameState.ACTIVE);
        }

        public void deactivate()
        {
            setGameState(GameState.INACTIVE);
        }

        public void goal()
        {
            setGameState(GameState.GOAL);
        }

        public void fail()
        {
            setGameState(GameState.LOSE);
        }

        /// <summary>
        /// Pauses the engine; resume brings back the state held before.
        /// </summary>
        public void pause()
        {
            // A second pause returns early. Without this it would save PAUSED as the previous
            // state, and resume would leave the game paused.
            if (_gameState == GameState.PAUSED)
            {
                return;
            }
            _stateBeforePause = _gameState;
            setGameState(GameState.PAUSED);
            engine.pause();
        }

        public void resume()
        {
            // Restores whatever pause saved. It does not check that the game is currently paused.
            setGameState(_stateBeforePause);
            engine.resume();
        }

        private void setGameState(GameState state)
        {
            // Dispatches on every call, even when the state does not change.
            _gameState = state;
            EventUtil.dispatch(gameStateChangeEvent);
        }

        /// <summary>
        /// Stores this run in the level's saved data, keeping the most flashes ever collected, and
        /// saves. The time is in seconds.
        /// </summary>
        public void flushLocationData()
        {
            // Keeps the best flash count: with 3 saved and 2 this run, 3 stays. The jump count, by
            // contrast, is overwritten with this run's.
            levelData.flashesCollected = Math.Max(levelData.flashesCollected, flashCount);
            levelData.totalJumps = jumpsCount;
            levelData.maxJumps = levelConfig.maxJumps;
            levelData.time = _timeCounter.getTime() / 1000;
            app.saveNow();
        }

        // ________________________________________________________________________________________________
        // scores and events
        //

        public int flashCount
        {
            get { return _flashCount; }
            set
            {
                // Every assignment raises flashCountChangeEvent, even when the value is unchanged;
                // jumpsCount below behaves the same way.
                _flashCount = value;
                EventUtil.dispatch(flashCountChangeEvent);
            }
        }

        public int jumpsCount
        {
            get { return _jumpsCount; }
            set
            {
                _jumpsCount = value;
                EventUtil.dispatch(jumpCountChangeEvent);
            }
        }

        public void dispatchCharShootEvent(CharEntity charEntity)
        {
            EventUtil.dispatch(charShootEvent, charEntity);
        }

        public void dispatchCarTouchEvent()
        {
            EventUtil.dispatch(carTouchEvent);
        }

        // ________________________________________________________________________________________________
        // characters
        //

        public CharEntity findOtherChar(CharEntity charEntity)
        {
            // Anything other than charRed gives charRed, including a character not in this
            // location. The result is null when the other character is absent.
            return charEntity == charRed ? charPurple : charRed;
        }

        /// <summary>
        /// Never null, even when the other character is not in the level.
        /// </summary>
        public string findOtherCharTag(CharEntity charEntity)
        {
            // Depends only on the character's type, so no other character needs to exist.
            return charEntity.type == CharType.RED ? PhysicsTag.CHAR_PURPLE : PhysicsTag.CHAR_RED;
        }

        /// <summary>
        /// True while the player holds a character.
        /// </summary>
        public bool charTouched
        {
            get { return isTouched(charRed) || isTouched(charPurple); }
        }

        private static bool isTouched(CharEntity charEntity)
        {
            // The null check lets levels with only one character answer false for the missing one.
            return charEntity != null && charEntity.touchHandler.isTouchedOnChar;
        }

        // ________________________________________________________________________________________________
        // display and effects
        //

        public SoundPlayer shortEffects
        {
            get { return app.sounds.shortEffects; }
        }

        /// <summary>
        /// One burst of the particle resource at the position.
        /// </summary>
        public void showParticleEffect(ResourceBase resource, Position position, DisplayContainer layer)
        {
            // The resource must be a ParticleResource, or the cast throws InvalidCastException.
            var emitter = ParticlesEmitter.create((ParticleResource)resource);
            // Vector2 is a struct, so the emitter keeps the position as it was now and does not
            // follow later moves of the source.
            emitter.position = position.vector;
            layer.addChild(emitter);
        }

        /// <summary>
        /// A stage point in location coordinates.
        /// </summary>
        public Vector2 globalToLocal(Vector2 point)
        {
            return content.globalToLocal(point);
        }

        public void fadeContent()
        {
            // Clears any running fade first, so a fade and an unfade never tween brightness
            // against each other.
            content.removeSelfTweens();
            content.tweenSelf(FADE_TIME, DisplayObject.BRIGHTNESS, FADED_BRIGHTNESS);
        }

        public void unfadeContent()
        {
            content.removeSelfTweens();
            content.tweenSelf(FADE_TIME, DisplayObject.BRIGHTNESS, 1f);
        }

        /// <summary>
        /// How far a screen wider than the room reaches past its left edge.
        /// </summary>
        public int getDeviceConditionX()
        {
            // Half of the extra width, clamped at zero. A screen LOC_WIDTH + 200 wide gives 100; a
            // screen narrower than the room gives 0.
            return Math.Max(0, (int)(appSize.X - LocConstants.LOC_WIDTH) / 2);
        }
    }
}
