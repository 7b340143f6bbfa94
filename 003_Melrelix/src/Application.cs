/*
 * Application singleton that builds and owns the app's services, data, audio and display setup.
 * createInstance configures logging, then initialize runs version, platform, log services,
 * resources, data and display setup in that order and ends with Stage.run. When the stage is ready
 * it sizes the UI and queues the StartupCommand. Mute flags and resets persist through the
 * AppPersister, and the build configuration selects the mode flags and the version name.
 */
using System;
using ActionLib.Common.Logging;
using ActionLib.Common.Logging.Adapters;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Media;
using ActionLib.Engine.Particles;
using ActionLib.Engine.Resources;
using ActionLib.Platforms;
using ActionLib.Platforms.Android;
using ActionLib.Projects;
using ActionLib.UserInterface;
using ActionLib.UserInterface.Controls;
using Melrelix.Analytics;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Platforms;
using Melrelix.Platforms.Windows;
using Melrelix.Services;
using Melrelix.UserInterface;
using Microsoft.Xna.Framework;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix
{
    public class Application
    {
        private static Logger _logger;

        /// <summary>
        /// Copied from gameConfig.appVersion in createInstance.
        /// </summary>
        public static string APP_VERSION;

        /// <summary>
        /// Portrait width and height bounds that setupSizeAndScale uses to pick the logical app
        /// size.
        /// </summary>
        public static Vector2 MIN_APP_SIZE = new Vector2(640, 960);
        public static Vector2 MAX_APP_SIZE = new Vector2(768, 1136);

        public const int FRAME_RATE = 60;

        /// <summary>
        /// Assigned by createInstance; the static accessors in AppContext, AppControl and AppScreen
        /// read it on each access.
        /// </summary>
        public static Application instance { get; internal set; }

        public AppData data { get; private set; }

        public AppPlatform platform { get; private set; }

        public PerformanceLevel performanceLevel { get; private set; }

        public readonly ErrorService errorService = new ErrorService();
        public readonly DebugService debug = new DebugService();
        public readonly AnalyticsService analytics = new AnalyticsService();
        public readonly PurchasesService purchases = new PurchasesService();
        public readonly DeviceNotificationService deviceNotifications = new DeviceNotificationService();
        public readonly CampaignService campaignService = new CampaignService();

        public Vector2 size { get; private set; }

        public Rectangle sizeRect { get; private set; }


        public readonly MusicPlayer music = new MusicPlayer();
        public readonly AppSounds sounds = new AppSounds();
        public readonly BuildConfig buildConfig;

        public Application(BuildConfig buildConfig)
        {
            this.buildConfig = buildConfig;
        }

        /// <summary>
        /// Raised only through dispatchOnStartupComplete.
        /// </summary>
        public event Action onStartupComplete;

        /// <summary>
        /// Optional hook run inside initPlatform right after the platform instance exists and
        /// before the performance level is created.
        /// </summary>
        public static Action devPlatformInitCommand;

        public GameConfig gameConfig;
        public LMusic lMusic;

        #region Persistent
        Data.AppPersister _persister;

        private bool _musicMuted;
        private bool _effectsMuted;

        /// <summary>
        /// Setting the same value does nothing; a change updates the music player's mute and
        /// schedules a deferred save.
        /// </summary>
        public bool musicMuted
        {
            get { return _musicMuted; }
            set
            {
                if (_musicMuted != value)
                {
                    _musicMuted = value;
                    music.muted = _musicMuted;
                    saveLater();
                }
            }
        }

        public bool effectsMuted
        {
            get { return _effectsMuted; }
            set
            {
                if (_effectsMuted != value)
                {
                    _effectsMuted = value;
                    sounds.muted = _effectsMuted;
                    saveLater();
                }
            }
        }
        #endregion

        public PersistenceProvider storage { get { return PersistenceProvider.instance; } }
        NotificationController _notificationController;

        public NotificationController notificationController
        {
            get { return _notificationController; }
        }

        /// <summary>
        /// CFG_DEV and CFG_PROFILING count as both dev and debug mode; CFG_AD_HOC is neither
        /// production nor debug.
        /// </summary>
        public bool isProduction { get { return buildConfig == BuildConfig.CFG_APP_STORE || buildConfig == BuildConfig.CFG_RELEASE; } }
        public bool isAdHoc { get { return buildConfig == BuildConfig.CFG_AD_HOC; } }
        public bool isDevMode { get { return buildConfig == BuildConfig.CFG_DEV || buildConfig == BuildConfig.CFG_PROFILING; } }
        public bool isDebugMode { get { return buildConfig == BuildConfig.CFG_DEV || buildConfig == BuildConfig.CFG_DEBUG || buildConfig == BuildConfig.CFG_PROFILING; } }

        public static void createInstance(BuildConfig buildConfig, GameConfig gameConfig)
        {
            APP_VERSION = gameConfig.appVersion;
            if (buildConfig == BuildConfig.CFG_DEBUG || buildConfig == BuildConfig.CFG_DEV)
            {
                Logger.defaultLevel = LogLevel.INFO;
            }
            else
            {
                Logger.defaultLevel = LogLevel.INFO;
            }
            // Wrapping the current adapter in a HistoryLogAdapter is what lets getLog return the
            // log history later.
            Logger.defaultAdapter = new HistoryLogAdapter(Logger.defaultAdapter);
            Microsoft.Xna.Framework.MonoGamePatching.traceFormatHandler = Logger.defaultLogger.warnFormat;

            // The logger is created after the default level and adapter are set, and before
            // initialize, whose steps log through it.
            _logger = Logger.create<Application>();
            _logger.info("creating application...");

            instance = new Application(buildConfig);
            instance.initialize(gameConfig);
        }

        /// <summary>
        /// Order matters: initVersion needs gameConfig and buildConfig, and the platform must exist
        /// before resources read its asset path, data reads its language and display reads the
        /// performance level.
        /// </summary>
        public void initialize(GameConfig gameConfig)
        {
            this.gameConfig = gameConfig;
            _notificationController = new NotificationController();

            initVersion();
            initPlatform();
            initLogServices();
            initResources();
            initData();
            initDisplay();
        }

        public void dispatchOnStartupComplete()
        {
            EventUtil.dispatch(onStartupComplete);
        }

        void initLogServices()
        {
            analytics.initialize();
            errorService.initialize();
        }

        void initVersion()
        {
            // Example: appVersion "1.2", CFG_RELEASE and build number 34 give "1.2_Release.34"; a
            // BuildConfig without a name throws in getName.
            AppInfo.version = gameConfig.appVersion + "_" + buildConfig.getName() + "." + VersionInfo.buildNumber;
            _logger.infoFormat("App Version: {0}", AppInfo.version);
        }

        void initPlatform()
        {
            AppPlatform.createInstance();

            platform = AppPlatform.instance;

            if (devPlatformInitCommand != null)
            {
                devPlatformInitCommand();
            }

            performanceLevel = new WindowsPerformanceLevel(platform);

            // The store id is taken from the Android main activity's package name.
            platform.appStoreId = AndroidPlatform.mainActivity.PackageName;

            AppContext.appBounds = GeomUtil.toRect(Stage.size);
        }

        void initResources()
        {
            ResourceManager.contentRoot = platform.assetPath;
            ResourceManager.useHighDefTextures = platform.highDefTextures;
        }

        void initData()
        {
            data = new AppData();

            // Default pack settings are applied before persisted data loads, and
            // PackList.initialize runs only after loading and language selection.
            PackList.setDefaultPackSetting();

            _persister = new Data.AppPersister();
            _persister.loadData();
            data.setPreferredLang(platform.langId);

            PackList.initialize();

            // A new GUID is generated only when loading left appGUID null.
            if (data.appGUID == null)
            {
                data.appGUID = Guid.NewGuid().ToString();
            }
            _logger.infoFormat("App GUID: {0}", data.appGUID);
        }

        void initDisplay()
        {
            DisplayObject.defaultTicksPerFrame = 2;
            ParticlesEmitter.globalScale = 0.5f;
            // A performance level below 1 caps each emitter at 30 particles; otherwise the cap is
            // 50.
            ParticlesEmitter.particlesPerEmitter = performanceLevel.level < 1 ? 30 : 50;

            Stage.initialize(DisplayOrientation.Portrait | DisplayOrientation.PortraitDown);

            setupSizeAndScale();

            Stage.frameRate = FRAME_RATE;
            Stage.graphicsDeviceManager.SupportedOrientations = DisplayOrientation.Portrait | DisplayOrientation.PortraitDown;

            Stage.useFillColor = false;
            // Stage.run is the last step; onStageReady continues setup once the stage calls back.
            Stage.run(onStageReady);
        }

        /// <summary>
        /// Computes a logical portrait size and the root scale that maps it to physical pixels; a
        /// landscape stage is swapped to portrait first. Width is clamped to 640..768, and if the
        /// height would then exceed 1136 both are shrunk further. Example: 1080x1920 gives width
        /// 768, scale 1.406 and height 1365.3, which is too tall. The scale becomes min(1, 0.832),
        /// so width is 639, scale 1.690 and height 1136. A 640x960 stage stays 640x960 at scale 1.
        /// </summary>
        public void setupSizeAndScale()
        {
            Point size = Stage.size;
            if (size.Y < size.X)
            {
                size = new Point(size.Y, size.X);
            }

            var limitW = MathHelper.Clamp(size.X, MIN_APP_SIZE.X, MAX_APP_SIZE.X);
            var scaleX = size.X / limitW;

            var limitH = size.Y / scaleX;
            if (limitH > MAX_APP_SIZE.Y)
            {
                var limitedWScale = limitW / MAX_APP_SIZE.X;
                var limitedHScale = MAX_APP_SIZE.Y / limitH;
                var scale = Math.Min(limitedWScale, limitedHScale);
                limitW = MAX_APP_SIZE.X * scale;
                scaleX = size.X / limitW;
                limitH = size.Y / scaleX;
            }

            this.size = new Vector2(limitW, limitH);
            this.sizeRect = new Rectangle(0, 0, (int)limitW, (int)limitH);

            // The root scale maps logical units to physical pixels, e.g. 1080 / 639 ≈ 1.69.
            Stage.root.scaleXY = size.X / limitW;
        }

        void onStageReady()
        {
            // The size is computed again now that the stage is running, before UI.initialize uses
            // appSizeRect.
            setupSizeAndScale();

            UI.initialize(Stage.root, AppContext.appSizeRect);
            UI.screenChangedEvent += onScreenChange;
            debug.initialize();

            lMusic = new LMusic(music);

            // StartupCommand is queued on the stage rather than run inline.
            Stage.addEvent(new StartupCommand().execute);
        }

        /// <summary>
        /// Saves immediately instead of deferring, after restoring default pack settings over the
        /// reset data.
        /// </summary>
        public void userResetGame()
        {
            data.resetPersistentData();
            PackList.setDefaultPackSetting();
            saveNow();
        }

        public void cheatsResetGame()
        {
            userResetGame();
            Navigation.gotoMainMenu();
        }

        public void saveNow()
        {
            _persister.saveNow();
        }

        public void saveLater()
        {
            _persister.saveLater();
        }

        private void onScreenChange(WindowBase screen)
        {
            // Any screen change closes all open dialogs.
            UI.hideAllDialogs();
        }

        public void exit()
        {
            // ResourceManager.dispose is handed to Stage.dispose as a callback.
            Stage.dispose(ResourceManager.dispose);
        }

        public string getLog()
        {
            // Returns an empty string if the default adapter is no longer the history adapter set
            // in createInstance.
            if (!(Logger.defaultAdapter is HistoryLogAdapter))
            {
                return string.Empty;
            }
            return (Logger.defaultAdapter as HistoryLogAdapter).getHistory();
        }
    }

    public static class BuildConfigExt
    {
        /// <summary>
        /// Names feed the version string in initVersion; a value outside the listed cases throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string getName(this BuildConfig config)
        {
            switch(config)
            {
                case BuildConfig.CFG_DEV:
                    return "Dev";
                case BuildConfig.CFG_DEBUG:
                    return "Debug";
                case BuildConfig.CFG_RELEASE:
                    return "Release";
                case BuildConfig.CFG_PROFILING:
                    return "Profiling";
                case BuildConfig.CFG_AD_HOC:
                    return "AdHoc";
                case BuildConfig.CFG_APP_STORE:
                    return "AppStore";
                case BuildConfig.NONE:
                    return "None";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
