/*
 * Launcher activity that shows the splash layout and waits 20 ms on a BackgroundWorker thread.
 * When the work completes, it starts MainActivity and finishes itself.
 */
using Android.App;
using System.ComponentModel;
using System.Threading;
using Melrelix.Data;

namespace Melrelix.Android
{
	[Activity (Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]			
	public class SplashActivity : Activity
	{

		#region Activity methods

		protected override void OnCreate (global::Android.OS.Bundle savedInstanceState)
		{
			
			base.OnCreate (savedInstanceState);
			
			SetContentView (Resource.Drawable.splash_style);
			
			BackgroundWorker ss = new BackgroundWorker();
			ss.DoWork += (object sender, DoWorkEventArgs e) => {
				// The sleep runs on the worker thread, so the splash stays responsive.
				Thread.Sleep (20);
			};
			ss.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) => {
				
				var intent = new global::Android.Content.Intent (this, typeof (MainActivity));
				intent.AddFlags (global::Android.Content.ActivityFlags.NewTask);
				StartActivity (intent);

				// Finishing here, along with NoHistory, keeps the splash out of the back stack.
				Finish ();
			};

			ss.RunWorkerAsync();
		}
		
		#endregion

	}	//	class
}
