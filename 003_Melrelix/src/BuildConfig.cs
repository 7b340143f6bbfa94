/*
 * Lists the build configurations, ending with a NONE member.
 */
namespace Melrelix
{
	public enum BuildConfig
	{
		CFG_DEV,
		CFG_DEBUG,
		CFG_RELEASE,
		CFG_PROFILING,
		CFG_AD_HOC,
		CFG_APP_STORE,
		NONE
	}
}
