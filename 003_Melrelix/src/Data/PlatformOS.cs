/*
 * Names the two target mobile operating systems: IOS and ANDROID.
 */
namespace Melrelix.Data
{
	public enum PlatformOS
	{
		IOS,
		ANDROID
	}
}
