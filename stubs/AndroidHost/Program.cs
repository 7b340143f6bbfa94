// Stand-in for the Android system's start of the app: it launches the activity marked
// [Activity(MainLauncher = true)] in Melrelix.Android and runs the main thread's queue of
// activity starts until every activity has finished.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main()
        {
            ActivityHost.startActivity(findMainLauncher(Assembly.Load("Melrelix.Android")));
            while (ActivityHost.runNext())
            {
            }
        }

        public static Type findMainLauncher(Assembly app)
        {
            return app.GetTypes().Single(type =>
            {
                var attribute = type.GetCustomAttribute<ActivityAttribute>();
                return attribute != null && attribute.MainLauncher;
            });
        }
    }
}
