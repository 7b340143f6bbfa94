/*
 * Broadcast receiver for Wi-Fi state and connectivity change broadcasts. Each broadcast hands a
 * call to NetworkStatus.dispatchNetworkStatusChange, with the receiving context, to
 * Stage.addEvent.
 */
using ActionLib.Common.Utils;
using Android.App;
using Android.Content;
using ActionLib.Display;

namespace ActionLib.Services.Connectivity.Android
{
	[BroadcastReceiver]
	[IntentFilter( new [] {"android.net.wifi.WIFI_STATE_CHANGED"})]
	[IntentFilter( new [] {"android.net.conn.CONNECTIVITY_CHANGE"})]
	class NetworkChangeReceiver : global::Android.Content.BroadcastReceiver
	{
		public NetworkChangeReceiver()
		{
		}

		public override void OnReceive(Context context, Intent intent)
		{
			Stage.addEvent( () => NetworkStatus.dispatchNetworkStatusChange(context));
		}
	}
}
