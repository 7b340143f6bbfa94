using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ActionLib.Common.Utils;
using ActionLib.Engine.Resources;
using Melrelix.Data.Localization;
using Melrelix.Data.Repository;

namespace Melrelix.Data
{
    /// <summary>
    /// The game's own data: the place in the packs, wings, one-time flags and settings that
    /// AppPersister saves, plus the messages and tuning read from Content at start. The constructor
    /// gives every pack its levels, all locked, so PackList.setDefaultPackSetting can open them.
    /// </summary>
    public class AppData
    {
        private const string MESSAGES_PATH = "config/messages.xml";
        private const string CONFIG_PATH = "config/config.xml";
        private const string PHYSICS_PATH = "config/physics.xml";

        public event Action packChangeEvent;
        public event Action wingsCountChangeEvent;
        public event Action moviesChangeEvent;
        public event Action languageChangeEvent;

        public readonly MessageBundle messageBundle;
        public readonly LocalizedMessages messages;
        public readonly AppConfig config;
        public readonly WalkthroughRepository walkthroughRepo = new WalkthroughRepository();
        public readonly Achievements achievements = new Achievements();

        public readonly float menuMusicVolume = 1f;
        public readonly float gameMusicVolume = 0.6f;

        private IEnumerable<XElement> _physicsItems;
        private int _packNum;
        private int _userWings;
        private bool _haveAllMovies;
        private int _userSelectedLang = -1;

        public string appGUID;
        /// <summary>
        /// DataUtil.getVersionNum of the version that saved the data; 0 before the first save.
        /// </summary>
        public int lastInstalledVersion;
        public int sessionCount;
        public DateTime lastLaunchDate;

        public int levelNum;
        public int lastPlayedLevel;
        public LevelData tempLevelData;
        public PackData justUnlockedPack;
        public bool gotoPackComplete;
        public bool gotoAllPacksComplete;
        public int triesInLevel;
        public int triesInLevelForTips;

        public bool showIntroInMainMenu;
        public bool showPlayTutorialMessage;
        public bool showJoinFacebookDialog;
        public int lastLevelJoinFaceebookDialog;
        public bool showRateThisAppAlert = true;
        public bool wasHelpInCompletedScreen;
        public bool movieTutorialButtonWasPressed;

        public AppData()
        {
            messageBundle = new MessageBundle(readXml(MESSAGES_PATH));
            messages = new LocalizedMessages(messageBundle);
            config = new AppConfig(readXml(CONFIG_PATH));
            setProgressDefaults();
        }

        /// <summary>
        /// Setting a new pack raises packChangeEvent.
        /// </summary>
        public int packNum
        {
            get { return _packNum; }
            set
            {
                if (_packNum != value)
                {
                    _packNum = value;
                    EventUtil.dispatch(packChangeEvent);
                }
            }
        }

        /// <summary>
        /// Wings given outside the levels (the cheats); they count in totalWings.
        /// </summary>
        public int userWings
        {
            get { return _userWings; }
            set
            {
                if (_userWings != value)
                {
                    _userWings = value;
                    EventUtil.dispatch(wingsCountChangeEvent);
                }
            }
        }

        /// <summary>
        /// One wing per level with the super bonus, plus userWings; packs open by this total.
        /// </summary>
        public int totalWings
        {
            get { return PackList.packList.Sum(pack => pack.totalWings()) + _userWings; }
        }

        public int totalCompletedLevels
        {
            get { return PackList.packList.Sum(pack => pack.totalCompletedLevels()); }
        }

        public int totalMovieWatchCount
        {
            get { return PackList.packList.Sum(pack => pack.movieWatchCount); }
        }

        /// <summary>
        /// The purchase of all tutorial movies; a change raises moviesChangeEvent.
        /// </summary>
        public bool haveAllMovies
        {
            get { return _haveAllMovies; }
            set
            {
                if (_haveAllMovies != value)
                {
                    _haveAllMovies = value;
                    EventUtil.dispatch(moviesChangeEvent);
                }
            }
        }

        /// <summary>
        /// Index into messageBundle.availableLangs the player chose, -1 while none was chosen. Setting
        /// it raises languageChangeEvent and schedules a save.
        /// </summary>
        public int userSelectedLang
        {
            get { return _userSelectedLang; }
            set
            {
                _userSelectedLang = value;
                EventUtil.dispatch(languageChangeEvent);
                Application.instance.saveLater();
            }
        }

        /// <summary>
        /// Physics shapes by element id, read when a level first asks for them.
        /// </summary>
        public IEnumerable<XElement> physicsItems
        {
            get { return _physicsItems ?? (_physicsItems = readXml(PHYSICS_PATH).Root.Elements().ToList()); }
        }

        /// <summary>
        /// The player's choice wins; otherwise the platform language if the messages have it;
        /// otherwise the first language of the messages.
        /// </summary>
        public void setPreferredLang(string langId)
        {
            if (_userSelectedLang >= 0 && _userSelectedLang < messageBundle.availableLangs.Length)
            {
                messageBundle.langNum = _userSelectedLang;
            }
            else if (Array.IndexOf(messageBundle.availableLangs, langId) >= 0)
            {
                messageBundle.langId = langId;
            }
        }

        public void updateDate()
        {
            lastLaunchDate = DateTime.Now;
        }

        /// <summary>
        /// Back to a first start's progress: every pack and level locked, position, wings and
        /// one-time flags reset. The purchase, identity, settings, counters and achievements stay.
        /// </summary>
        public void resetPersistentData()
        {
            setProgressDefaults();
        }

        private void setProgressDefaults()
        {
            foreach (var pack in PackList.packList)
            {
                pack.isUnlocked = false;
                pack.movieWatchCount = 0;
                pack.showUnlockMessage = false;
                pack.levelsData = new List<LevelData>();
                for (int i = 1; i <= pack.levelsCount; i++)
                {
                    pack.levelsData.Add(new LevelData { levelNum = i });
                }
            }

            // Pack 0 is not available on Android, so the Android editions start at pack 1, as the
            // intro does.
            _packNum = Application.instance.gameConfig.os == PlatformOS.ANDROID ? 1 : 0;
            levelNum = 1;
            lastPlayedLevel = 1;
            _userWings = 0;
            tempLevelData = new LevelData();
            justUnlockedPack = null;
            gotoPackComplete = false;
            gotoAllPacksComplete = false;
            triesInLevel = 0;
            triesInLevelForTips = 0;

            showIntroInMainMenu = true;
            showPlayTutorialMessage = true;
            showJoinFacebookDialog = true;
            lastLevelJoinFaceebookDialog = 0;
            wasHelpInCompletedScreen = false;
            movieTutorialButtonWasPressed = false;
        }

        private static XDocument readXml(string path)
        {
            return ResourceHelper.readXml(ResourceManager.getFullPath(path));
        }
    }
}
