using System.Runtime.CompilerServices;

namespace Melrelix.Tests
{
    internal static class Launch
    {
        /// <summary>
        /// The Android store app, started from its launcher activity as the host starts it.
        /// </summary>
        [ModuleInitializer]
        internal static void initialize()
        {
            AppHost.use(AndroidHost.Program.findMainLauncher(typeof(Melrelix.Android.MainActivity).Assembly));
        }
    }
}
