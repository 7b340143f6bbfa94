/*
 * Exposes a fixed build number as a read-only static integer.
 */
namespace Melrelix
{
	internal static class VersionInfo
	{
		public static readonly int buildNumber = 3781;
	}
}
