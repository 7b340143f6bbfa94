/*
 * Reports whether the device's active network is connected and forwards that status to static
 * subscribers. getConnectivityStatus reads the ConnectivityManager's active network info.
 * dispatchNetworkStatusChange, called from the change receiver, computes a fresh status and passes
 * it with the subscriber delegate to EventUtil.dispatch.
 */
using System;
using ActionLib.Common.Utils;
using Android.Content;
using Android.Net;


namespace ActionLib.Services.Connectivity.Android
{

	public class NetworkStatus
	{
		public struct ConnectionStatus
		{
			public bool isConnected;
		}

		public const int TYPE_WIFI = 1;

		public const int TYPE_MOBILE = 2;

		public const int TYPE_NOT_CONNECTED = 0;

		private static Action<ConnectionStatus> _onNetworkStatusChange;
		public static event Action<ConnectionStatus> onNetworkStatusChange
		{
			add{_onNetworkStatusChange += value;}
			remove{_onNetworkStatusChange -= value;}
		}

		public static ConnectionStatus getConnectivityStatus (Context context)
		{
			ConnectivityManager cm = (ConnectivityManager) context.GetSystemService (Context.ConnectivityService);

			NetworkInfo activeNetwork = cm.ActiveNetworkInfo;

			ConnectionStatus status = new ConnectionStatus ();
			status.isConnected = false;

			// If there is no active network, or it is not connected, isConnected stays false.
			if ((activeNetwork != null) && activeNetwork.IsConnected)
			{
				status.isConnected = true;
			}

			return status;
		}
			
		internal static void dispatchNetworkStatusChange (Context context)
		{
			EventUtil.dispatch (_onNetworkStatusChange, getConnectivityStatus (context));
		}
	}
}
