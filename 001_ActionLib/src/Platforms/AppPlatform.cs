using System;
using ActionLib.Common.Utils;
using Microsoft.Xna.Framework;

namespace ActionLib.Platforms
{
    /// <summary>
    /// The device the app runs on: its type, sizes, language, paths and the calls that leave the
    /// app. One instance, made by createInstance for the platform the app is built for.
    /// </summary>
    public abstract class AppPlatform
    {
        public static event Action appActivateEvent;
        public static event Action appDeactivateEvent;
        public static event Action enterBackgroundEvent;

        public static AppPlatform instance { get; private set; }

        public DeviceType deviceType { get; private set; }
        public Point deviceSize { get; private set; }
        public Point appSize { get; private set; }

        /// <summary>
        /// True when the device is wider than the widest app layout, so sharper art pays off.
        /// </summary>
        public bool highDefTextures { get; private set; }

        public string langId { get; protected set; }
        public string assetPath { get; protected set; }
        public string deviceUid { get; protected set; }
        public string appStoreId { get; set; }

        public static void createInstance()
        {
            instance = new Android.AndroidPlatform();
            instance.configure();
            instance.deviceType = instance.getDeviceType();
            instance.deviceSize = instance.getDeviceSize();
            instance.appSize = instance.getAppSize();
            instance.highDefTextures = Math.Min(instance.deviceSize.X, instance.deviceSize.Y) > 768;
        }

        /// <summary>
        /// Called by the Stage when the app window gains focus.
        /// </summary>
        internal static void raiseActivate()
        {
            EventUtil.dispatch(appActivateEvent);
        }

        /// <summary>
        /// Called by the Stage when the app window loses focus, which on a phone sends it to the
        /// background.
        /// </summary>
        internal static void raiseDeactivate()
        {
            EventUtil.dispatch(appDeactivateEvent);
            EventUtil.dispatch(enterBackgroundEvent);
        }

        public void openUrl(string url)
        {
            openUrlImpl(url);
        }

        public void rateApplication()
        {
            rateApplicationImpl();
        }

        public void exit()
        {
            exitImpl();
        }

        public abstract string getDeviceName();

        public abstract void showDebugAlert(string title, string message, bool okButton = true);

        /// <summary>
        /// Sets langId, assetPath and deviceUid.
        /// </summary>
        protected abstract void configure();

        protected abstract DeviceType getDeviceType();

        protected abstract Point getDeviceSize();

        protected abstract Point getAppSize();

        protected abstract void openUrlImpl(string url);

        protected abstract void rateApplicationImpl();

        protected abstract void exitImpl();
    }
}
