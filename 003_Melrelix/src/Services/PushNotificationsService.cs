/*
 * Holds the Parse credentials for the running build and routes remote-notification calls to
 * overridable hooks. The constructor copies the production or development keys from gameConfig,
 * depending on app.isProduction.
 */
using ActionLib.Common.Logging;
using Melrelix.Abstracts;

namespace Melrelix.Services
{
    public class PushNotificationsService : AppContext
    {
        #region Static stuff

        protected static Logger logger = Logger.create<PushNotificationsService>();
        /// <summary>
        /// The instance is created when the class is first used, so app and gameConfig must already
        /// be available by then. It is of the base type, so its hooks do nothing.
        /// </summary>
        public static readonly PushNotificationsService instance = new PushNotificationsService();

        #endregion
        #region Initialization

        public string parseAppId;
        public string restApiKey;
        public string netKey;

        public PushNotificationsService()
        {
            if (app.isProduction)
            {
                parseAppId = gameConfig.parseAppId;
                restApiKey = gameConfig.parseRestApiKey;
                netKey = gameConfig.parseNetKey;
            }
            else
            {
                parseAppId = gameConfig.parseAppIdDev;
                restApiKey = gameConfig.parseRestApiKeyDev;
                netKey = gameConfig.parseNetKeyDev;
            }
        }

        #endregion

        public void subscribeForRemoteNotifications(string deviceToken)
        {
            // The public entry points forward to the protected virtual Impl methods, so a subclass
            // can supply the behavior while callers keep one API.
            subscribeForRemoteNotificationsImpl(deviceToken);
        }

        protected virtual void subscribeForRemoteNotificationsImpl(string deviceToken)
        {

        }

        public void processRemoteNotification(object userInfo)
        {
            this.processRemoteNotificationImpl(userInfo);
        }

        protected virtual void processRemoteNotificationImpl(object userInfo)
        {

        }
    }
}
