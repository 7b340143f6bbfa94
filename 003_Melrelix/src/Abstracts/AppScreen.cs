/*
 * Base for full-screen windows that sizes itself to the app area and turns window lifecycle events
 * into virtual hooks. When added it loads its resource bundles, runs device-specific setup, calls
 * onAdd and applies an optional stage fill color. Removal calls onRemove and turns the fill off.
 * The first activation picks the music before onFirstActivate runs, and the Back and Help keys map
 * to hooks.
 */
using ActionLib.Common.Logging;
using ActionLib.Display;
using ActionLib.Engine;
using ActionLib.Engine.Core;
using ActionLib.Engine.Resources;
using ActionLib.Platforms;
using ActionLib.UserInterface;
using ActionLib.UserInterface.Controls;
using Melrelix.Data;
using Melrelix.Data.Localization;
using Melrelix.Services;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Melrelix.Abstracts
{
    abstract class AppScreen : WindowBase
    {
        private static readonly Logger _logger = Logger.create<AppScreen>();

        /// <summary>
        /// Empty by default so processAdding can pass it to ResourceManager.useBundles without a
        /// null check; subclasses replace it with their bundle group.
        /// </summary>
        protected ResourceBundle[] bundles = new ResourceBundle[0];

        public bool isSelfFaded;

        /// <summary>
        /// Null means silence: applyMusic then fades out whatever is playing instead of starting a
        /// track.
        /// </summary>
        protected MusicResource[] music;

        /// <summary>
        /// When set, the stage fill is switched on with this color after onAdd; removing any screen
        /// turns the stage fill off again.
        /// </summary>
        protected Color? fillColor;

        /// <summary>
        /// Stays null unless a subclass calls initEngine.
        /// </summary>
        protected ActionLib.Engine.Core.Engine engine;

        protected AppScreen(MovieClipResource resource)
            : base(resource)
        {
            initializeAppScreen();
        }

        protected AppScreen()
        {
            initializeAppScreen();
        }

        /// <summary>
        /// new hides the inherited messages member, resolving straight to the app's localized
        /// messages.
        /// </summary>
        new protected static LocalizedMessages messages { get { return Application.instance.data.messages; } }
        protected static Application app { get { return Application.instance; } }
        protected static GameConfig gameConfig { get { return Application.instance.gameConfig; } }
        protected static AppData appData { get { return Application.instance.data; } }

        private void initializeAppScreen()
        {
            size = AppContext.appSize;
            // Keeps the screen fully opaque even when disabled, unlike AppControl, which drops to
            // 0.5.
            disabledAlpha = 1;
            addedEvent += processAdding;
            removedEvent += processRemoving;
            activatedEvent += processActivate;
            deactivatedEvent += processDeactivate;
            firstActivatedEvent += processFirstActivate;
            keyboardEvent += onKeyboard;
        }

        protected void initEngine()
        {
            engine = new ActionLib.Engine.Core.Engine(this);
        }

        private void processActivate(WindowBase obj)
        {
            onActivate();
        }

        private void processFirstActivate(WindowBase obj)
        {
            applyMusic();
            onFirstActivate();
        }

        private void processDeactivate(WindowBase obj)
        {
            onDeactivate();
        }

        private void processAdding(WindowBase obj)
        {
            _logger.infoFormat("{0} added", GetType().Name);
            // Bundles are requested before device setup and onAdd, so those hooks can rely on the
            // screen's resources.
            ResourceManager.useBundles(bundles);
            if (AppPlatform.instance.deviceType == DeviceType.IPAD)
            {
                initPad();
            }
            else
            {
                initPhone();
            }
            onAdd();

            if (fillColor != null)
            {
                Stage.fillColor = fillColor.Value;
                Stage.useFillColor = true;
            }
        }

        private void onKeyboard(WindowBase obj)
        {
            // Back takes priority: if both keys are down in one event, only onBackButton runs.
            if (Stage.input.isKeyDown(Keys.Back))
            {
                onBackButton();
            }
            else if (Stage.input.isKeyDown(Keys.Help))
            {
                onMenuButton();
            }
        }

        protected virtual void initPad()
        {
        }

        protected virtual void initPhone()
        {
        }

        private void processRemoving(WindowBase obj)
        {
            onRemove();
            Stage.useFillColor = false;
        }

        protected virtual void applyMusic()
        {
            // Called from processFirstActivate before onFirstActivate, so the music choice is made
            // when the screen first activates.
            if (music != null)
            {
                app.lMusic.playWithFade(music, true, 1000, 500);
            }
            else
            {
                app.lMusic.stopWithFade(400);
            }
        }

        protected virtual void onFirstActivate()
        {
        }

        protected virtual void onActivate()
        {
        }

        protected virtual void onDeactivate()
        {
        }

        protected virtual void onAdd()
        {
        }

        protected virtual void onRemove()
        {
        }

        protected virtual void onBackButton()
        {
        }

        protected virtual void onMenuButton()
        {
        }
    }
}
