// Stand-in for the parts of Mono.Android that describe the device: Android.OS (bundle, build
// info), Android.Net (URIs, connectivity: connected by default, switchable), Android.Provider
// (secure settings), Android.Views and Android.Widget (a 640x960 display, plain views) and
// Android.Runtime (resource ids).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Android.Content;
using Android.Views;

namespace Android.OS
{
    /// <summary>
    /// Saved state; the host starts every activity without one (null).
    /// </summary>
    public sealed class Bundle : Java.Lang.Object
    {
    }

    /// <summary>
    /// The stand-in device: the desktop, reporting itself as an Android 4.4 device.
    /// </summary>
    public static class Build
    {
        public static readonly string Manufacturer = "Desktop";
        public static readonly string Model = Environment.MachineName;

        public static class VERSION
        {
            public static readonly string Codename = "REL";
            public static readonly string Release = "4.4";
            public static readonly string Sdk = "19";
            public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.Kitkat;
        }
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        /// <summary>
        /// Like Android, parses nothing up front: the URI keeps its text.
        /// </summary>
        public static Uri Parse(string uriString)
        {
            return new StringUri(uriString);
        }

        sealed class StringUri : Uri
        {
            readonly string _text;

            public StringUri(string text)
            {
                _text = text;
            }

            public override string ToString()
            {
                return _text;
            }
        }
    }

    public sealed class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        internal static readonly ConnectivityManager instance = new ConnectivityManager();

        static volatile bool _connected = true;

        ConnectivityManager()
        {
        }

        public NetworkInfo ActiveNetworkInfo
        {
            get { return new NetworkInfo(_connected); }
        }

        /// <summary>
        /// Switches the device's network and, as Android does, broadcasts CONNECTIVITY_CHANGE to
        /// the app's registered receivers.
        /// </summary>
        public static void setConnected(bool connected)
        {
            _connected = connected;
            Android.App.Application.Context.SendBroadcast(new Intent(ConnectivityAction));
        }
    }

    public sealed class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(bool isConnected)
        {
            IsConnected = isConnected;
        }

        public bool IsConnected { get; }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>
            /// 64 bits in hex, fixed for this machine, as ANDROID_ID is for a device.
            /// </summary>
            static readonly string _androidId = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)), 0, 8).ToLowerInvariant();

            public static string GetString(ContentResolver resolver, string name)
            {
                return name == AndroidId ? _androidId : null;
            }
        }
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
    }

    [Flags]
    public enum GravityFlags
    {
        Center = 17
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public sealed class Display : Java.Lang.Object
    {
        /// <summary>
        /// The stand-in device's screen, a 640x960 phone in portrait; a host may set another size
        /// before the start.
        /// </summary>
        public static int displayWidth = 640;
        public static int displayHeight = 960;

        internal Display()
        {
        }

        public int Width
        {
            get { return displayWidth; }
        }

        public int Height
        {
            get { return displayHeight; }
        }
    }

    sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        internal static readonly WindowManager instance = new WindowManager();

        readonly Display _display = new Display();

        public Display DefaultDisplay
        {
            get { return _display; }
        }
    }
}

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class TextView : View
    {
        public TextView(Context context)
        {
        }

        public string Text { get; set; }

        public GravityFlags Gravity { get; set; }

        /// <summary>
        /// Sizes and paddings only lay out a screen the desktop does not draw.
        /// </summary>
        public void SetWidth(int pixels)
        {
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public event EventHandler Click;

        /// <summary>
        /// Taps the button.
        /// </summary>
        public bool PerformClick()
        {
            EventHandler click = Click;
            if (click != null)
            {
                click(this, EventArgs.Empty);
            }
            return click != null;
        }
    }

    public class LinearLayout : View
    {
        readonly List<View> _children = new List<View>();

        public LinearLayout(Context context)
        {
        }

        public Orientation Orientation { get; set; }

        public int ChildCount
        {
            get { return _children.Count; }
        }

        public void AddView(View child)
        {
            _children.Add(child);
        }

        public View GetChildAt(int index)
        {
            return _children[index];
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Library resource ids need no update: there is no packaged app whose ids they would take.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
