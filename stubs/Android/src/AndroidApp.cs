// Stand-in for Mono.Android's Android.App: activities, the application context, dialogs and the
// manifest attributes. ActivityHost plays the Android system's part on the desktop: it starts
// activities on the host's main thread and keeps the URLs that would open in a browser.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Microsoft.Xna.Framework;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1
    }

    public class Activity : Context
    {
        public bool IsFinishing { get; private set; }

        public IWindowManager WindowManager
        {
            get { return Android.Views.WindowManager.instance; }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// Layouts are not drawn on the desktop.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
        }

        /// <summary>
        /// The game window is the desktop window already.
        /// </summary>
        public void SetContentView(GameWindow view)
        {
        }

        public virtual void Finish()
        {
            if (!IsFinishing)
            {
                markFinished();
            }
        }

        /// <summary>
        /// Delivers the result of an activity started for a result (e.g. the store's purchase
        /// screen); the system calls it on the UI thread.
        /// </summary>
        public void DispatchActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        internal void markFinished()
        {
            IsFinishing = true;
            ActivityHost.finished(this);
        }

        internal void performCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        internal void performResume()
        {
            OnResume();
        }

        internal void performPause()
        {
            OnPause();
        }
    }

    /// <summary>
    /// The Android system's part: the main thread's queue of work (starting activities), the UI
    /// thread, the app's manifest receivers and the URLs handed to a browser.
    /// </summary>
    public static class ActivityHost
    {
        static readonly object _lock = new object();
        static readonly Queue<Action> _mainThreadQueue = new Queue<Action>();
        static readonly List<Activity> _running = new List<Activity>();
        static readonly List<string> _openedUrls = new List<string>();

        /// <summary>
        /// Posts an action to the UI thread. The activity that runs the game loop sets it to the
        /// game's own queue; while it is unset, actions go to the main thread's queue.
        /// </summary>
        public static Action<Action> uiThreadPost;

        /// <summary>
        /// The URLs opened through ACTION_VIEW intents, oldest first. None is opened.
        /// </summary>
        public static string[] openedUrls
        {
            get
            {
                lock (_lock)
                {
                    return _openedUrls.ToArray();
                }
            }
        }

        /// <summary>
        /// Queues "create the activity and call its OnCreate" for the main thread (runNext).
        /// </summary>
        public static void startActivity(Type activityType)
        {
            if (activityType == null || !typeof(Activity).IsAssignableFrom(activityType))
            {
                throw new ActivityNotFoundException("No Activity found: " + activityType);
            }
            enqueue(() => create(activityType));
        }

        /// <summary>
        /// Creates the activity and calls its OnCreate on the calling thread. On the desktop the
        /// game loop runs inside the OnCreate of the activity that sets Game.Activity, so its
        /// return means the game has ended and that activity is finished.
        /// </summary>
        public static Activity create(Type activityType)
        {
            Activity activity = (Activity)Activator.CreateInstance(activityType);
            lock (_lock)
            {
                _running.Add(activity);
            }
            activity.performCreate(null);
            if (activity == Game.Activity && !activity.IsFinishing)
            {
                activity.markFinished();
            }
            return activity;
        }

        /// <summary>
        /// Runs the next action queued for the main thread, waiting for one while an activity is
        /// running. Returns false once nothing is queued and every activity has finished.
        /// </summary>
        public static bool runNext()
        {
            Action action;
            lock (_lock)
            {
                while (_mainThreadQueue.Count == 0)
                {
                    if (_running.Count == 0)
                    {
                        return false;
                    }
                    System.Threading.Monitor.Wait(_lock);
                }
                action = _mainThreadQueue.Dequeue();
            }
            action();
            return true;
        }

        /// <summary>
        /// Runs an action later on the UI thread, never inside the calling one.
        /// </summary>
        public static void post(Action action)
        {
            Action<Action> uiPost = uiThreadPost;
            if (uiPost != null)
            {
                uiPost(action);
            }
            else
            {
                enqueue(action);
            }
        }

        /// <summary>
        /// The activity goes to the background (OnPause), as when the user leaves the app.
        /// </summary>
        public static void moveToBackground(Activity activity)
        {
            activity.performPause();
        }

        /// <summary>
        /// The activity comes back to the foreground (OnResume).
        /// </summary>
        public static void moveToForeground(Activity activity)
        {
            activity.performResume();
        }

        internal static void finished(Activity activity)
        {
            lock (_lock)
            {
                _running.Remove(activity);
                System.Threading.Monitor.PulseAll(_lock);
            }
        }

        internal static void startActivity(Intent intent)
        {
            if (intent.componentType != null)
            {
                startActivity(intent.componentType);
            }
            else if (intent.Action == Intent.ActionView && intent.Data != null)
            {
                string url = intent.Data.ToString();
                lock (_lock)
                {
                    _openedUrls.Add(url);
                }
                Console.WriteLine("I/ActivityManager: ACTION_VIEW {0} (kept, not opened on this host)", url);
            }
            else
            {
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            }
        }

        /// <summary>
        /// Delivers a broadcast to the receivers the app registers in its manifest
        /// ([BroadcastReceiver] classes with a matching [IntentFilter]), on the calling thread.
        /// </summary>
        internal static void sendBroadcast(Context context, Intent intent)
        {
            string self = typeof(ActivityHost).Assembly.GetName().Name;
            IEnumerable<Type> receivers = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic && assembly.GetReferencedAssemblies().Any(name => name.Name == self))
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => typeof(BroadcastReceiver).IsAssignableFrom(type)
                    && type.GetCustomAttribute<BroadcastReceiverAttribute>() != null
                    && type.GetCustomAttributes<IntentFilterAttribute>().Any(filter => filter.Actions.Contains(intent.Action)));
            foreach (Type type in receivers)
            {
                ((BroadcastReceiver)Activator.CreateInstance(type, true)).OnReceive(context, intent);
            }
        }

        static void enqueue(Action action)
        {
            lock (_lock)
            {
                _mainThreadQueue.Enqueue(action);
                System.Threading.Monitor.PulseAll(_lock);
            }
        }
    }

    public class Application : Context
    {
        static readonly Application _context = new Application();

        public static Context Context
        {
            get { return _context; }
        }
    }

    /// <summary>
    /// Dialogs never block: Show only marks them shown and records the last one for tests.
    /// </summary>
    public class Dialog : Java.Lang.Object
    {
        public static Dialog lastShown { get; private set; }

        public Dialog(Context context)
        {
        }

        public bool IsShowing { get; private set; }

        public string title { get; private set; }

        public View contentView { get; private set; }

        public void SetTitle(string title)
        {
            this.title = title;
        }

        public void SetContentView(View view)
        {
            contentView = view;
        }

        public void Show()
        {
            IsShowing = true;
            lastShown = this;
            Console.WriteLine("I/Dialog: {0}", this);
        }

        public void Hide()
        {
            IsShowing = false;
        }

        public void Dismiss()
        {
            IsShowing = false;
        }

        public override string ToString()
        {
            return title;
        }
    }

    public class AlertDialog : Dialog
    {
        EventHandler<DialogClickEventArgs> _positiveHandler;

        AlertDialog(Context context) : base(context)
        {
        }

        public string message { get; private set; }

        public string positiveButton { get; private set; }

        /// <summary>
        /// Taps the positive button: runs its handler, then closes the dialog.
        /// </summary>
        public void clickPositive()
        {
            if (_positiveHandler != null)
            {
                _positiveHandler(this, new DialogClickEventArgs());
            }
            Dismiss();
        }

        public override string ToString()
        {
            return string.Format("{0}: {1} [{2}]", title, message, positiveButton);
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                _dialog.SetTitle(title);
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.positiveButton = text;
                _dialog._positiveHandler = handler;
                return this;
            }

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public bool NoHistory { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }
}
