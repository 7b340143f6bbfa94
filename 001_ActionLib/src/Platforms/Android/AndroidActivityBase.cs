using ActionLib.Display;
using Android.OS;
using Microsoft.Xna.Framework;

namespace ActionLib.Platforms.Android
{
    /// <summary>
    /// The activity the game runs in: its UI thread is the game loop, its resume and pause are
    /// the app's activation and deactivation, and finishing it ends the game.
    /// </summary>
    public class AndroidActivityBase : global::Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Work posted to the UI thread (store results) runs in the game loop.
            global::Android.App.ActivityHost.uiThreadPost = Stage.addEvent;
        }

        protected override void OnResume()
        {
            base.OnResume();
            AppPlatform.raiseActivate();
        }

        protected override void OnPause()
        {
            base.OnPause();
            AppPlatform.raiseDeactivate();
        }

        public override void Finish()
        {
            base.Finish();

            Game game = Stage.xnaGame;
            if (this == Game.Activity && game != null)
            {
                game.Exit();
            }
        }
    }
}
