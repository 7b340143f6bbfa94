/*
 * Performance tier for the Windows platform that always reports HIGH, whatever platform argument
 * it is given.
 */
using Melrelix;
using Melrelix.Platforms;
using ActionLib.Platforms;
using ActionLib.Platforms.Android;


namespace Melrelix.Platforms.Windows
{
    class WindowsPerformanceLevel : PerformanceLevel
    {
        public WindowsPerformanceLevel(AppPlatform platform) : base(platform)
        {
            level = HIGH;
        }
    }
}
