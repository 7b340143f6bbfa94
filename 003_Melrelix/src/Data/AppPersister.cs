/*
 * Reads and writes the game's saved state through PersistenceProvider as one XML string. loadData
 * parses the stored text and readData applies the secure snapshot first, then each setting and
 * flag. saveLater and saveNow build a fresh XmlWrapper with writeData and write it whole. The
 * _loading and _saveScheduled flags tie them together: no save is scheduled while loading, and
 * several requests made in one frame end in a single write.
 */
using System;
using System.Xml.Linq;
using ActionLib.Common.Logging;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using ActionLib.Platforms;
using Newtonsoft.Json;

namespace Melrelix.Data
{
    /// <summary>
    /// Saves the game under gameConfig.storageId: the settings and flags as XmlWrapper elements,
    /// the progress and the purchase flag as a SecureDataTO snapshot inside the "secure" element.
    /// </summary>
    public class AppPersister
    {
        private static readonly Logger _logger = Logger.create<AppPersister>();

        /// <summary>
        /// With Json.NET's default handling, saved entries would be added to the lists the
        /// constructor already filled instead of taking their place.
        /// </summary>
        private static readonly JsonSerializerSettings _jsonSettings = new JsonSerializerSettings
        {
            // SecureDataTO() already holds a snapshot of the live packs; saved ones replace it.
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        private bool _loading;
        /// <summary>
        /// True from saveLater until the queued save runs or saveNow is called directly.
        /// </summary>
        private bool _saveScheduled;

        private static Application app { get { return Application.instance; } }
        private static AppData appData { get { return Application.instance.data; } }
        private static string storageId { get { return Application.instance.gameConfig.storageId; } }

        /// <summary>
        /// Applies the saved data over the defaults. Without saved data, or with data that cannot be
        /// read, the defaults stay.
        /// </summary>
        public void loadData()
        {
            var storage = PersistenceProvider.instance;
            if (!storage.dataExists(storageId)) return;

            // Setters that schedule a save would only write back what is being read.
            _loading = true;
            try
            {
                readData(new XmlWrapper(XDocument.Parse(storage.readData(storageId))));
            }
            catch (Exception e)
            {
                // Errors from parsing or from any read land here; values applied before the
                // failing element keep their loaded values, and the rest keep their defaults.
                _logger.errorFormat("saved data not read, defaults kept: {0}", e.Message);
            }
            finally
            {
                _loading = false;
            }
        }

        public void saveNow()
        {
            // Cleared first, so a save already queued by saveLater finds the flag false and does
            // not write a second time.
            _saveScheduled = false;
            var xml = new XmlWrapper();
            writeData(xml);
            PersistenceProvider.instance.writeData(storageId, xml.xml.ToString());
        }

        /// <summary>
        /// Saves on the next frame; requests made before then share that one save.
        /// </summary>
        public void saveLater()
        {
            if (_loading || _saveScheduled) return;

            _saveScheduled = true;
            Stage.addEvent(() =>
            {
                // saveNow may have run in the meantime and cleared the flag; then this event does
                // nothing.
                if (_saveScheduled) saveNow();
            });
        }

        private static void writeData(XmlWrapper xml)
        {
            // Stored as the number DataUtil.getVersionNum gives; readData puts it in
            // lastInstalledVersion.
            xml.writeInt("version", DataUtil.getVersionNum(Application.APP_VERSION));
            xml.writeBool("musicMuted", app.musicMuted);
            xml.writeBool("effectsMuted", app.effectsMuted);
            xml.writeInt("userSelectedLang", appData.userSelectedLang);
            xml.writeString("appGUID", appData.appGUID);
            xml.writeInt("sessionCount", appData.sessionCount);
            xml.writeDate("lastLaunchDate", appData.lastLaunchDate);

            xml.writeInt("packNum", appData.packNum);
            xml.writeInt("levelNum", appData.levelNum);
            xml.writeInt("lastPlayedLevel", appData.lastPlayedLevel);
            xml.writeInt("userWings", appData.userWings);
            xml.writeBool("gotoPackComplete", appData.gotoPackComplete);
            xml.writeBool("gotoAllPacksComplete", appData.gotoAllPacksComplete);

            xml.writeBool("showIntroInMainMenu", appData.showIntroInMainMenu);
            xml.writeBool("showPlayTutorialMessage", appData.showPlayTutorialMessage);
            xml.writeBool("showJoinFacebookDialog", appData.showJoinFacebookDialog);
            xml.writeInt("lastLevelJoinFaceebookDialog", appData.lastLevelJoinFaceebookDialog);
            xml.writeBool("showRateThisAppAlert", appData.showRateThisAppAlert);
            xml.writeBool("wasHelpInCompletedScreen", appData.wasHelpInCompletedScreen);
            xml.writeBool("movieTutorialButtonWasPressed", appData.movieTutorialButtonWasPressed);

            xml.writeDictionary("achievements", appData.achievements.counts, name => name);
            // The progress and the purchase flag go in as one JSON string, built from the live
            // packs at the moment of saving.
            xml.writeString("secure", JsonConvert.SerializeObject(new SecureDataTO()));
        }

        private static void readData(XmlWrapper xml)
        {
            // The secure snapshot is applied before the plain fields; a null result leaves the
            // pack progress as it is.
            var secure = JsonConvert.DeserializeObject<SecureDataTO>(xml.readString("secure"), _jsonSettings);
            if (secure != null)
            {
                secure.apply();
            }

            appData.lastInstalledVersion = xml.readInt("version");
            app.musicMuted = xml.readBool("musicMuted");
            app.effectsMuted = xml.readBool("effectsMuted");
            // Read with -1 as fallback, meaning no language chosen; assigning through the property
            // raises languageChangeEvent.
            appData.userSelectedLang = xml.readInt("userSelectedLang", -1);
            appData.appGUID = xml.readString("appGUID", null);
            xml.readInt("sessionCount", ref appData.sessionCount);
            appData.lastLaunchDate = xml.readDate("lastLaunchDate", appData.lastLaunchDate);

            // Assigned through the property, so packChangeEvent fires when the saved pack differs
            // from the default start pack.
            appData.packNum = xml.readInt("packNum", appData.packNum);
            xml.readInt("levelNum", ref appData.levelNum);
            xml.readInt("lastPlayedLevel", ref appData.lastPlayedLevel);
            // Also set through the property; wingsCountChangeEvent fires when the saved count
            // differs from the current one.
            appData.userWings = xml.readInt("userWings");
            xml.readBool("gotoPackComplete", ref appData.gotoPackComplete);
            xml.readBool("gotoAllPacksComplete", ref appData.gotoAllPacksComplete);

            xml.readBool("showIntroInMainMenu", ref appData.showIntroInMainMenu);
            xml.readBool("showPlayTutorialMessage", ref appData.showPlayTutorialMessage);
            xml.readBool("showJoinFacebookDialog", ref appData.showJoinFacebookDialog);
            xml.readInt("lastLevelJoinFaceebookDialog", ref appData.lastLevelJoinFaceebookDialog);
            xml.readBool("showRateThisAppAlert", ref appData.showRateThisAppAlert);
            xml.readBool("wasHelpInCompletedScreen", ref appData.wasHelpInCompletedScreen);
            xml.readBool("movieTutorialButtonWasPressed", ref appData.movieTutorialButtonWasPressed);

            // Counts are parsed with int.Parse, which throws on a non-number; loadData catches
            // that and logs it.
            xml.readDictionary("achievements", appData.achievements.counts, name => name, int.Parse);
        }
    }
}
