using System;
using System.Collections.Concurrent;
using ActionLib.Display.Controllers;
using ActionLib.Motion;
using ActionLib.Platforms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionLib.Display
{
    /// <summary>
    /// The MonoGame game that runs the display list. Each Update: tick, the queued events,
    /// input, the shared tweens, enterFrameEvent, then the frame animations and enterFrameEvent
    /// of the objects on stage. Each Draw: the queued draw events, clear, the tree.
    /// </summary>
    public static class Stage
    {
        private static readonly ConcurrentQueue<Action> _events = new ConcurrentQueue<Action>();
        private static readonly ConcurrentQueue<Action> _drawEvents = new ConcurrentQueue<Action>();
        private static StageGame _game;
        private static int _frameRate = 60;
        private static Action _onReady;
        private static Action _onDisposed;

        /// <summary>
        /// Raised once per frame, before the objects on stage get theirs.
        /// </summary>
        public static event Action enterFrameEvent;

        /// <summary>
        /// When set, exceptions thrown during Update or Draw go to it instead of ending the game.
        /// </summary>
        public static Action<Exception> exceptionHandler { get; set; }

        /// <summary>
        /// Frames run so far.
        /// </summary>
        public static long tick { get; private set; }

        public static DisplayContainer root { get; private set; }

        public static InputController input { get; private set; }

        /// <summary>
        /// The button under the primary pointer since its press, or null.
        /// </summary>
        public static IButton pressedButton { get; internal set; }

        public static Game xnaGame
        {
            get { return _game; }
        }

        public static GraphicsDeviceManager graphicsDeviceManager { get; private set; }

        public static GraphicsDevice graphicsDevice
        {
            get { return _game == null ? null : _game.GraphicsDevice; }
        }

        public static DrawBatch drawBatch { get; private set; }

        /// <summary>
        /// A 1x1 white frame, drawn stretched for sprites without a resource.
        /// </summary>
        public static SheetFrame pixel { get; set; }

        public static Color fillColor { get; set; }

        /// <summary>
        /// Whether frames are cleared with fillColor rather than black.
        /// </summary>
        public static bool useFillColor { get; set; }

        public static int frameRate
        {
            get { return _frameRate; }
            set
            {
                _frameRate = value;
                if (_game != null)
                {
                    _game.TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / value);
                }
            }
        }

        /// <summary>
        /// The back-buffer size in device pixels; before the stage exists, the platform's device
        /// size (640x960 without a platform).
        /// </summary>
        public static Point size
        {
            get
            {
                if (graphicsDevice != null)
                {
                    PresentationParameters parameters = graphicsDevice.PresentationParameters;
                    return new Point(parameters.BackBufferWidth, parameters.BackBufferHeight);
                }
                if (graphicsDeviceManager != null)
                {
                    return new Point(graphicsDeviceManager.PreferredBackBufferWidth, graphicsDeviceManager.PreferredBackBufferHeight);
                }
                return AppPlatform.instance != null ? AppPlatform.instance.deviceSize : new Point(640, 960);
            }
        }

        public static int timeToFrames(int milliseconds)
        {
            return (int)Math.Round(milliseconds * _frameRate / 1000.0);
        }

        public static double framesToTime(int frames)
        {
            return frames * 1000.0 / _frameRate;
        }

        /// <summary>
        /// Creates the game with a window of the current size, the root and the input.
        /// </summary>
        public static void initialize(DisplayOrientation supportedOrientations)
        {
            Point startSize = size;
            _game = new StageGame();
            graphicsDeviceManager = new GraphicsDeviceManager(_game)
            {
                PreferredBackBufferWidth = startSize.X,
                PreferredBackBufferHeight = startSize.Y,
                SupportedOrientations = supportedOrientations
            };
            _game.IsFixedTimeStep = true;
            _game.IsMouseVisible = true;
            // Keeps the full frame rate while the window has no focus.
            _game.InactiveSleepTime = TimeSpan.Zero;
            frameRate = _frameRate;
            root = new DisplayContainer();
            root.setOnStage(true);
            input = new InputController();
        }

        /// <summary>
        /// Runs the game loop; on the desktop it returns when the game exits. onReady runs once on
        /// the game thread when the graphics device exists.
        /// </summary>
        public static void run(Action onReady)
        {
            _onReady = onReady;
            _game.Run();
            if (_onDisposed != null)
            {
                _onDisposed();
            }
        }

        /// <summary>
        /// Queues the action to run on the game thread at the start of the next frame. Safe from
        /// any thread.
        /// </summary>
        public static void addEvent(Action action)
        {
            _events.Enqueue(action);
        }

        /// <summary>
        /// Queues the action to run on the game thread at the start of the next Draw.
        /// </summary>
        public static void addDrawEvent(Action action)
        {
            _drawEvents.Enqueue(action);
        }

        /// <summary>
        /// Ends the game; onDisposed runs once the loop has stopped.
        /// </summary>
        public static void dispose(Action onDisposed)
        {
            _onDisposed = onDisposed;
            _game.Exit();
        }

        private static void runEvents(ConcurrentQueue<Action> queue)
        {
            // Only the events queued so far: those they queue in turn wait for the next frame.
            int count = queue.Count;
            Action action;
            while (count-- > 0 && queue.TryDequeue(out action))
            {
                action();
            }
        }

        private static void onDeviceReady()
        {
            Texture2D white = new Texture2D(graphicsDevice, 1, 1);
            white.SetData(new[] { Color.White });
            pixel = new SheetFrame { texture = white, textureBounds = new Rectangle(0, 0, 1, 1) };
            drawBatch = new DrawBatch(graphicsDevice);
            if (_onReady != null)
            {
                _onReady();
            }
        }

        private static void update()
        {
            try
            {
                tick++;
                input.update();
                runEvents(_events);
                TweenManager.instance.update(1000.0 / _frameRate);
                if (enterFrameEvent != null)
                {
                    enterFrameEvent();
                }
                root.enterFrame();
            }
            catch (Exception exception) when (exceptionHandler != null)
            {
                exceptionHandler(exception);
            }
        }

        private static void draw()
        {
            try
            {
                runEvents(_drawEvents);
                graphicsDevice.Clear(useFillColor ? fillColor : Color.Black);
                drawBatch.begin();
                root.drawTree(drawBatch);
                drawBatch.end();
            }
            catch (Exception exception) when (exceptionHandler != null)
            {
                exceptionHandler(exception);
            }
        }

        private sealed class StageGame : Game
        {
            protected override void LoadContent()
            {
                onDeviceReady();
            }

            protected override void Update(GameTime gameTime)
            {
                Stage.update();
                base.Update(gameTime);
            }

            protected override void Draw(GameTime gameTime)
            {
                Stage.draw();
                base.Draw(gameTime);
            }

            protected override void OnActivated(object sender, EventArgs args)
            {
                base.OnActivated(sender, args);
                AppPlatform.raiseActivate();
            }

            protected override void OnDeactivated(object sender, EventArgs args)
            {
                base.OnDeactivated(sender, args);
                AppPlatform.raiseDeactivate();
            }
        }
    }
}
