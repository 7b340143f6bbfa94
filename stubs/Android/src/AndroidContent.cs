// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res: the
// context of the one app on the stand-in device, intents, broadcast receivers, the package
// manager (the app and the Play Store installed) and the device configuration.
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";

        /// <summary>
        /// The package name from the app's manifest.
        /// </summary>
        public static string packageName = "com.cyvotix.melrelixhd";

        static readonly ApplicationInfo _applicationInfo = new ApplicationInfo();

        public Context ApplicationContext
        {
            get { return Android.App.Application.Context; }
        }

        public ContentResolver ContentResolver
        {
            get { return ContentResolver.instance; }
        }

        public PackageManager PackageManager
        {
            get { return PackageManager.instance; }
        }

        public string PackageName
        {
            get { return packageName; }
        }

        public ApplicationInfo ApplicationInfo
        {
            get { return _applicationInfo; }
        }

        public Resources Resources
        {
            get { return Resources.instance; }
        }

        /// <summary>
        /// Only the connectivity service is known here. Any other name, such as the window service,
        /// gives null in this stub, whereas Android returns the matching system service.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name)
        {
            return name == ConnectivityService ? Android.Net.ConnectivityManager.instance : null;
        }

        /// <summary>
        /// A component intent queues its activity for the main thread; an ACTION_VIEW intent is
        /// logged and its URL kept (Android.App.ActivityHost.openedUrls).
        /// </summary>
        public void StartActivity(Intent intent)
        {
            Android.App.ActivityHost.startActivity(intent);
        }

        public void SendBroadcast(Intent intent)
        {
            Android.App.ActivityHost.sendBroadcast(this, intent);
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// The context is ignored and only the class is kept, whereas Android builds a component
        /// name from the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            componentType = type;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; }

        public ActivityFlags Flags { get; private set; }

        internal Type componentType { get; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            object value;
            return _extras.TryGetValue(name, out value) ? value as string : null;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            object value;
            return _extras.TryGetValue(name, out value) && value is int ? (int)value : defaultValue;
        }

        public override string ToString()
        {
            return string.Format("Intent {{ act={0} dat={1} cmp={2} extras={3} }}", Action, Data, componentType, string.Join(", ", _extras));
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }

    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver instance = new ContentResolver();

        ContentResolver()
        {
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Content.PM
{
    public sealed class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager instance = new PackageManager();

        /// <summary>
        /// Packages installed on the stand-in device besides the app itself: the Play Store,
        /// which serves in-app billing. A test may remove it ("no store").
        /// </summary>
        public static readonly HashSet<string> installedPackages = new HashSet<string> { "com.android.vending" };

        /// <summary>
        /// Service actions and the package that serves each.
        /// </summary>
        static readonly Dictionary<string, string> _services = new Dictionary<string, string>
        {
            { "com.android.vending.billing.InAppBillingService.BIND", "com.android.vending" }
        };

        PackageManager()
        {
        }

        /// <summary>
        /// The flags are ignored and only the billing BIND action resolves. The single ResolveInfo
        /// returned is empty, whereas Android fills in the matching service's details.
        /// </summary>
        public IList<ResolveInfo> QueryIntentServices(Intent intent, PackageInfoFlags flags)
        {
            List<ResolveInfo> services = new List<ResolveInfo>();
            string package;
            if (intent.Action != null && _services.TryGetValue(intent.Action, out package) && isInstalled(package))
            {
                services.Add(new ResolveInfo());
            }
            return services;
        }

        /// <summary>
        /// The flags are ignored and the PackageInfo returned is empty, whereas Android fills in
        /// fields such as the version. As on Android, a name that is not installed throws
        /// NameNotFoundException.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (!isInstalled(packageName))
            {
                throw new NameNotFoundException(packageName);
            }
            return new PackageInfo();
        }

        static bool isInstalled(string package)
        {
            return package == Context.packageName || installedPackages.Contains(package);
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public sealed class ResolveInfo : Java.Lang.Object
    {
        internal ResolveInfo()
        {
        }
    }

    public sealed class PackageInfo : Java.Lang.Object
    {
        internal PackageInfo()
        {
        }
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0
    }

    public sealed class ApplicationInfo : Java.Lang.Object
    {
        /// <summary>
        /// Not debuggable by default (a store build); a test may set Debuggable.
        /// </summary>
        public ApplicationInfoFlags Flags { get; set; }
    }

    [Flags]
    public enum ApplicationInfoFlags
    {
        Debuggable = 2
    }

    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 0x10,
        KeyboardHidden = 0x20,
        Orientation = 0x80
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }
}

namespace Android.Content.Res
{
    public sealed class Resources : Java.Lang.Object
    {
        internal static readonly Resources instance = new Resources();

        /// <summary>
        /// Each read gives a new Configuration whose Locale is always Java's default locale,
        /// whereas Android reports the device's current configuration.
        /// </summary>
        public Configuration Configuration
        {
            get { return new Configuration(); }
        }
    }

    public sealed class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale
        {
            get { return Java.Util.Locale.Default; }
        }
    }
}
