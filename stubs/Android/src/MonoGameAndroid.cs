// Stand-in for the MonoGame-for-Android members that MonoGame DesktopGL lacks: Game.Activity (the
// activity the game runs in) and MonoGamePatching, the app maker's hook in its patched MonoGame.
using System;
using Microsoft.Xna.Framework;

public static class GameAndroidExtensions
{
    static global::Android.App.Activity _activity;

    extension(Game)
    {
        public static global::Android.App.Activity Activity
        {
            get { return _activity; }
            set { _activity = value; }
        }
    }
}

namespace Microsoft.Xna.Framework
{
    public static class MonoGamePatching
    {
        /// <summary>
        /// Receives MonoGame's trace messages (format, arguments). DesktopGL writes none, so the
        /// handler is only kept.
        /// </summary>
        public static Action<string, object[]> traceFormatHandler;
    }
}
